/*
 * A dashboard node that sends each packet it receives as one UDP datagram to RemoteName and
 * RemotePort, using a single UdpClient created in the constructor.
 */
using System.Net.Sockets;
using PrileVo.Frc.Dashboard.Clients.Playback.Core;

namespace PrileVo.Frc.Dashboard.Clients.Playback
{
    public class DashboardForwarder : DashboardProcessor
    {
        
        private int remotePort;
        private string remoteName;
        public DashboardForwarder (string remoteName, int remotePort):this()
        {
            RemoteName = remoteName;
            RemotePort = remotePort;
        }

        public DashboardForwarder ()
        {
            server = new UdpClient();
        }


        private void SendData(byte[] data)
        {
             // Host and port are read at every send, so changing them redirects the next packet;
             // UdpClient.Send resolves the host name on each call.
             server.Send (data, data.Length, RemoteName, RemotePort);
        }
        
        #region IRawDashboardProcessor Members

        /// <summary>
        /// The packet is only forwarded over UDP; it is not passed to this node's own downstream
        /// processors.
        /// </summary>
        public override void Process (byte[] data)
        {
            SendData (data);
        }

        public string RemoteName
        {
            get
            {
                return remoteName;
            }
            set
            {
                remoteName=value;                
            }
        }

        public int RemotePort
        {
            get
            {
                return remotePort;
            }
            set
            {
                remotePort=value;
                
            }
        }

        #endregion

        UdpClient server ;
    }
}
