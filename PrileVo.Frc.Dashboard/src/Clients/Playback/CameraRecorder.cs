/*
 * A camera node that writes each frame it receives into the CoreDataRecorder found by its GraphID,
 * opening the recorder on Run and closing it on Stop.
 */
using System;
using PrileVo.Frc.Dashboard.Clients.Playback.Core;
using PrileVo.Frc.Dashboard.Clients;
using PrileVo.Frc.Dashboard.ProcessingGraphs;

namespace PrileVo.Frc.Dashboard.Clients.Playback
{
    
    public class CameraRecorder : RawCameraProcessor
    {
        private CoreDataRecorder recorder;
        
        void GetRecorder ()
        {
            recorder = RecorderManager.GetRecorder (GraphID);
        }
        public override void Run ()
        {
            GetRecorder ();
            // The recorder is looked up by GraphID and may already be open, so it is opened only
            // when it is not.
            if(!recorder.IsOpen)
                recorder.Open();
            base.Run ();
        }
        public override void Stop ()
        {
            if(recorder.IsOpen)
                recorder.Close();
            recorder=null;
            base.Stop ();
        }


        #region IRawCameraProcessor Members

        public override void Process (byte[] data)
        {
            try {
                recorder.RecordImageData (data);
            } catch (Exception e) {
                // With TrapErrors set, a failed write is logged to debug output and that frame is
                // dropped; otherwise the exception reaches the caller.
                if (!TrapErrors)
                    throw;
                System.Diagnostics.Debug.WriteLine (e.Message);
            }
        }
        #endregion
    }
}
