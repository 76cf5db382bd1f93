/*
 * A dashboard node that receives packets from a CoreDashboardClient shared per incoming port, 1165
 * by default, and forwards each packet downstream once it is running.
 */
using System.Collections.Generic;
using System.Linq;
using MiscUtil.IO;
using MiscUtil.Conversion;
using System.Diagnostics;
using PrileVo.Frc.Dashboard.Camera;

namespace PrileVo.Frc.Dashboard.Clients.Raw
{
    public class DashboardClient:DashboardProcessor
    {
        public DashboardClient ()
        {
            IncommingPort=1165;
        }

        public override void Process (byte[] data)
        {
            SendNewData(data);
        }

        private int _IncommingPort;

        public int IncommingPort
        {
            get
            {
                return _IncommingPort;
            }
            set
            {
                if (_IncommingPort == value) return;

                _IncommingPort = value;

            }
        }
        private CoreDashboardClient client;
        
        public override void Run ()
        {
            // The client is looked up again on every Run, so a port change takes effect at the
            // next Run; removing first keeps the node from being registered twice with the same
            // client.
            if (client != null) {
                client.DownstreamProcessors.Remove (this);
            }
            client = DashboardClientManager.GetClient (IncommingPort);
            client.DownstreamProcessors.Add (this);
            // Another node on the same port may already have started the client.
            if (!client.Listening)
                client.BeginUpdating ();
            base.Run ();
        }

        /// <summary>
        /// The shared client stops listening only when no other node on its port is running.
        /// </summary>
        public override void Stop ()
        {
            // Only DashboardClient nodes are counted; other processor types registered on the
            // client do not keep it listening.
            if (client.Listening && !client.DownstreamProcessors.OfType<DashboardClient> ().Any (c => c != this && c.IsRunning))
                client.StopListening ();
            base.Stop ();
        }
    }
}
