using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace PrileVo.Frc.Dashboard.Clients.Raw
{
    /// <summary>
    /// Receives the driver station's UDP packets on IncommingPort, on all addresses, and hands each
    /// to every downstream processor. DashboardClientManager keeps one per port, shared by the
    /// DashboardClients on that port.
    /// </summary>
    public class CoreDashboardClient : DashboardProcessor
    {
        private UdpClient socket;

        public CoreDashboardClient ()
        {
            // A processor that throws on a packet is logged, and receiving goes on.
            TrapErrors = true;
        }

        public int IncommingPort { get; set; }

        public bool Listening
        {
            get
            {
                return IsRunning;
            }
        }

        /// <summary>
        /// Marks this node running without Run, which would run the DashboardClients below it
        /// again.
        /// </summary>
        public void BeginUpdating ()
        {
            socket = new UdpClient (IncommingPort);
            IsRunning = true;
            Thread receiver = new Thread (ReceiveTask);
            receiver.Name = "DashboardReceiver";
            receiver.IsBackground = true;
            receiver.Start (socket);
        }

        /// <summary>
        /// Closing the socket ends the receive under way, so its thread ends and the port is free
        /// for a later BeginUpdating. The thread is not waited for: it may be handing a packet to
        /// a dispatcher, which can be the caller's own thread.
        /// </summary>
        public void StopListening ()
        {
            IsRunning = false;
            socket.Close ();
        }

        private void ReceiveTask (object receiving)
        {
            IPEndPoint remote = new IPEndPoint (IPAddress.Any, 0);
            try {
                while (true)
                    SendNewData (((UdpClient)receiving).Receive (ref remote));
            } catch (SocketException) {
                // StopListening closed the socket.
            } catch (ObjectDisposedException) {
            }
        }

        public override void Process (byte[] data)
        {
            SendNewData (data);
        }
    }
}
