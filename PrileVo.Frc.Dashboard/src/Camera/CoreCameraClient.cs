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
        private CancellationTokenSource stopping;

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
            stopping = new CancellationTokenSource ();
            CancellationToken stop = stopping.Token;
            Thread reader = new Thread (() => ReadTask (stop));
            reader.Name = "CameraReader";
            reader.IsBackground = true;
            reader.Start ();
        }

        /// <summary>
        /// Closes the connection, which ends the connect or read under way, and so the thread. The
        /// thread is not waited for: it may be handing a frame to a dispatcher, which can be the
        /// caller's own thread.
        /// </summary>
        public void StopUpdating ()
        {
            IsRunning = false;
            stopping.Cancel ();
        }

        /// <summary>
        /// Reads frames as CameraForwarder writes them: the marker 1,0,0,0, a big-endian Int32
        /// length, then that many bytes of JPEG. The robot or the local player may start later than
        /// the dashboard, so a failed or dropped connection is tried again after a second until
        /// stopped.
        /// </summary>
        private void ReadTask (CancellationToken stop)
        {
            while (!stop.IsCancellationRequested) {
                using (var connection = new TcpClient ())
                using (stop.Register (connection.Close)) {
                    try {
                        connection.Connect (hostname, port);
                        var reader = new EndianBinaryReader (new BigEndianBitConverter (), connection.GetStream ());
                        while (true) {
                            reader.ReadBytes (4);
                            int length = reader.ReadInt32 ();
                            byte[] frame = reader.ReadBytes (length);
                            if (frame.Length < length)
                                break;
                            SendNewData (frame);
                        }
                    } catch (Exception e) {
                        Debug.WriteLine (e.Message);
                    }
                }
                stop.WaitHandle.WaitOne (1000);
            }
        }

        public override void Process (byte[] data)
        {
            SendNewData (data);
        }
    }
}
