/*
 * Keeps one shared CoreCameraClient per CameraConnectionInfo, so every node asking for the same
 * connection gets the same instance; an entry is created on first request and nothing here ever
 * removes it.
 */
using System.Collections.Generic;

namespace PrileVo.Frc.Dashboard.Camera
{
    public static class CameraClientManager
    {
        private static Dictionary<CameraConnectionInfo, CoreCameraClient> clients = new Dictionary<CameraConnectionInfo, CoreCameraClient> ();
        public static CoreCameraClient GetClient (CameraConnectionInfo info)
        {
            CoreCameraClient client;
            if (clients.ContainsKey (info)) {
                client = clients [info];
            } else {
                client = new CoreCameraClient (info.Hostname, info.RemotePort);
                clients [info] = client;
            }
            return client;
        }
    }
}
