/*
 * A camera node that attaches to the CoreRecordPlayer shared by its graph, so camera frames
 * replayed from a recording pass through it to its downstream processors.
 */
using PrileVo.Frc.Dashboard.Clients;
using PrileVo.Frc.Dashboard.Clients.Playback.Core;

namespace PrileVo.Frc.Dashboard.Clients.Playback
{
    public class CameraRecordPlayer : RawCameraProcessor
    {
        public static string CorePlayer="PrileVo.Frc.Dashboard.Clients.Playback.CameraRecordPlayer.CorePlayer";
        private CoreRecordPlayer player;
        /// <summary>
        /// Detaches from any earlier player, then registers with the player for the current GraphID
        /// and publishes it in GraphOutputs; GraphID and GraphOutputs must be set before Run.
        /// </summary>
        private void GetPlayer ()
        {
            if (player != null) {
                player.CameraProcessors.Remove (this);
                GraphOutputs.Remove(CorePlayer);
            }
            player = RecordPlayerManager.GetPlayer (GraphID);
            player.CameraProcessors.Add (this);
            GraphOutputs[CorePlayer]=player;
        }
        public override void Run ()
        {
            GetPlayer ();
            base.Run ();
        }
        public override void Stop ()
        {
            base.Stop ();
        }

        public override void Process (byte[] data)
        {
            SendNewData (data);
        }
    }
}
