using System;
using PrileVo.Frc.Dashboard.Clients.Playback.Core;

namespace PrileVo.Frc.Dashboard.Clients.Playback
{
    /// <summary>
    /// Records telemetry into the recorder of its GraphID, which it shares with the CameraRecorder
    /// there.
    /// </summary>
    public class DashboardRecorder : DashboardProcessor
    {
        private CoreDataRecorder recorder;

        /// <summary>
        /// GraphID must be set before Run. The recorder is opened only if no other node has opened
        /// it already.
        /// </summary>
        public override void Run ()
        {
            recorder = RecorderManager.GetRecorder (GraphID);
            if (!recorder.IsOpen)
                recorder.Open ();
            base.Run ();
        }

        public override void Stop ()
        {
            if (recorder.IsOpen)
                recorder.Close ();
            recorder = null;
            base.Stop ();
        }

        /// <summary>
        /// Records each packet and passes nothing downstream. Recording errors are only logged, not
        /// thrown, when TrapErrors is set.
        /// </summary>
        public override void Process (byte[] data)
        {
            try {
                recorder.RecordDashboardData (data);
            } catch (Exception e) {
                if (!TrapErrors)
                    throw;
                System.Diagnostics.Debug.WriteLine (e.Message);
            }
        }
    }
}
