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
        private Thread receiverThread;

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
            receiverThread = new Thread (ReceiveTask);
            receiverThread.Name = "DashboardReceiver";
            receiverThread.IsBackground = true;
            receiverThread.Start ();
        }

        /// <summary>
        /// Closing the socket ends the receive under way, so the thread ends and the port is free
        /// for a later BeginUpdating.
        /// </summary>
        public void StopListening ()
        {
            IsRunning = false;
            socket.Close ();
            receiverThread.Join ();
        }

        private void ReceiveTask ()
        {
            IPEndPoint remote = new IPEndPoint (IPAddress.Any, 0);
            try {
                while (IsRunning)
                    SendNewData (socket.Receive (ref remote));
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
