using System.Linq;

namespace PrileVo.Frc.Dashboard.Camera
{
    public class CameraClient : RawCameraProcessor
    {
        #region TeamNumber
        /// <summary>
        /// Team number.  If set by team number, it will set the Hostname if it was last set via team number
        /// and it will also set the ip by the hostname.  I.e. if set via the hostname, ip by team number
        /// doesnt work anymore.
        /// </summary>
        private int _TeamNumber;
        public int TeamNumber
        {
            get
            {
                return _TeamNumber;
            }
            set
            {
                if (_TeamNumber == value) return;

                _TeamNumber = value;
                if (_HostnameByTeamNumber) {
                    int byte3 = value % 100;
                    int byte2 = (value-byte3)/100;
                    HostName = string.Format ("10.{0}.{1}.2", byte2, byte3);

                    // Must follow the HostName assignment, which clears this flag. Without it,
                    // later team number changes would stop updating the address.
                    _HostnameByTeamNumber = true;
                }
            }
        }

        #endregion

        #region PortNumber
        /// <summary>
        /// Port number.
        /// </summary>
        private int _PortNumber = 1180;
        /// <summary>
        /// Read only in Run, so a change takes effect on the next Run.
        /// </summary>
        public int PortNumber
        {
            get
            {
                return _PortNumber;
            }
            set
            {
                if (_PortNumber == value) return;

                _PortNumber = value;
                

            }
        }
        #endregion

        #region HostName
        
        /// <summary>
        /// The _hostname by team number.
        /// </summary>
        private bool _HostnameByTeamNumber = true;        
        
        /// <summary>
        /// Hostname. If set, it will set HostnameByTeamNumber to false.  
        /// If set by TeamNumber, HostnameByTeamNumber will be set to true
        /// </summary>
        private string _HostName;
        public string HostName
        {
            get
            {
                return _HostName;
            }
            set
            {
                if (_HostName == value) return;

                _HostName = value;
                _HostnameByTeamNumber = false;
            }
        }
        #endregion


        private CoreCameraClient client;
  

        /// <summary>
        /// Leaves the previous shared client before joining the one for the new host and port, so
        /// packets are not delivered twice.
        /// </summary>
        private void ConnectionInfoChanged (string hostname, int port)
        {
            if (client != null)
                client.DownstreamProcessors.Remove(this);
            var cci = new CameraConnectionInfo (hostname, port);
            client = CameraClientManager.GetClient (cci);
            client.DownstreamProcessors.Add (this);
        }

        /// <summary>
        /// Clients are shared per connection, so listening starts only if no other node has already
        /// started it.
        /// </summary>
        public override void Run ()
        {
            ConnectionInfoChanged (HostName, PortNumber);
            if(!client.Listening)
                client.BeginUpdating();
            base.Run ();
        }

        /// <summary>
        /// The shared client stops only when no other node on its connection is running.
        /// </summary>
        public override void Stop ()
        {
            if (client.Listening && !client.DownstreamProcessors.OfType<CameraClient> ().Any (c => c != this && c.IsRunning)) {
                client.StopUpdating ();
            }
            base.Stop ();
        }


        #region IRawCameraProcessor Members

        public override void Process (byte[] data)
        {
            SendNewData (data);
        }


        #endregion
    }
}
