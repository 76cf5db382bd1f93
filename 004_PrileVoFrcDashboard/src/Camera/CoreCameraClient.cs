using System;
using System.Diagnostics;
using System.Net.Sockets;
using System.Threading;
using MiscUtil.Conversion;
using MiscUtil.IO;

namespace PrileVo.Frc.Dashboard.Camera
{
    /// <summary>
    /// Reads the frames of one camera stream over TCP and hands each to every downstream processor.
    /// CameraClientManager keeps one per host and port, shared by the CameraClients on it.
    /// </summary>
    public class CoreCameraClient : RawCameraProcessor
    {
        private readonly string hostname;
        private readonly int port;
        private TcpClient connection;
        private Thread readerThread;

        public CoreCameraClient (string hostname, int port)
        {
            this.hostname = hostname;
            this.port = port;
            // A processor that throws on a frame is logged, and reading goes on.
            TrapErrors = true;
        }

        public bool Listening
        {
            get
            {
                return IsRunning;
            }
        }

        /// <summary>
        /// Marks this node running without Run, which would run the CameraClients below it again.
        /// </summary>
        public void BeginUpdating ()
        {
            IsRunning = true;
            readerThread = new Thread (ReadTask);
            readerThread.Name = "CameraReader";
            readerThread.IsBackground = true;
            readerThread.Start ();
        }

        /// <summary>
        /// Closing the connection ends the connect or read under way, and the pulse the wait before
        /// a retry, so the thread ends.
        /// </summary>
        public void StopUpdating ()
        {
            lock (this) {
                IsRunning = false;
                if (connection != null)
                    connection.Close ();
                Monitor.PulseAll (this);
            }
            readerThread.Join ();
        }

        /// <summary>
        /// Reads frames as CameraForwarder writes them: the marker 1,0,0,0, a big-endian Int32
        /// length, then that many bytes of JPEG. The robot or the local player may start later than
        /// the dashboard, so a failed or dropped connection is tried again after a second for as
        /// long as this client is listening.
        /// </summary>
        private void ReadTask ()
        {
            while (true) {
                lock (this) {
                    if (!IsRunning)
                        return;
                    connection = new TcpClient ();
                }
                try {
                    connection.Connect (hostname, port);
                    using (var reader = new EndianBinaryReader (new BigEndianBitConverter (), connection.GetStream ())) {
                        while (true) {
                            reader.ReadBytes (4);
                            int length = reader.ReadInt32 ();
                            byte[] frame = reader.ReadBytes (length);
                            if (frame.Length < length)
                                break;
                            SendNewData (frame);
                        }
                    }
                } catch (Exception e) {
                    Debug.WriteLine (e.Message);
                }
                connection.Close ();
                lock (this) {
                    if (IsRunning)
                        Monitor.Wait (this, 1000);
                }
            }
        }

        public override void Process (byte[] data)
        {
            SendNewData (data);
        }
    }
}
