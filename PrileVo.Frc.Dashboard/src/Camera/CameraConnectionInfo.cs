namespace PrileVo.Frc.Dashboard.Camera
{
    /// <summary>
    /// Host and port of one camera stream. As a struct, two with the same host and port are the
    /// same dictionary key.
    /// </summary>
    public struct CameraConnectionInfo
    {
        public CameraConnectionInfo (string hostname, int port) : this ()
        {
            Hostname = hostname;
            RemotePort = port;
        }

        public string Hostname { get; private set; }

        public int RemotePort { get; private set; }
    }
}
