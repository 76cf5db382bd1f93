/*
 * A dashboard node that drives playback. On Run it gets its graph's shared CoreRecordPlayer, loads
 * the recording named by RecordingFilename or by the graph parameter, starts it at speed 1, and
 * then forwards each replayed packet to its downstream processors.
 */
using PrileVo.Frc.Dashboard.Clients.Playback.Core;

namespace PrileVo.Frc.Dashboard.Clients.Playback
{
    public class DashboardRecordPlayer : DashboardProcessor
    {
        public static string CorePlayerOutput="PrileVo.Frc.Dashboard.Clients.Playback.DashboardRecordPlayer.CorePlayer";
        /// <summary>
        /// Key in GraphParameters for the recording path. It is used only when RecordingFilename is
        /// null or empty.
        /// </summary>
        public static string RecordingFilenameParam="PrileVo.Frc.Dashboard.Clients.Playback.DashboardRecordPlayer.RecordingFileName";
        private CoreRecordPlayer player;

        private string recordingFilename;
        public string RecordingFilename
        {
            get
            {
                return recordingFilename;
            }
            set
            {
                recordingFilename = value;
                
            }
        }

        private void GetPlayer ()
        {
            // Unregisters from a player kept from an earlier Run, so a repeated Run does not add
            // this node twice.
            if (player != null) {
                player.DashboardProcessors.Remove (this);
                GraphOutputs.Remove (CorePlayerOutput);
            }
            player = RecordPlayerManager.GetPlayer (GraphID);
            var filename = RecordingFilename;
            // The property takes precedence over the graph parameter; when neither is set,
            // filename stays null or empty.
            if (string.IsNullOrEmpty (filename)) {
                if (GraphParameters.ContainsKey (RecordingFilenameParam))
                    filename = (string)GraphParameters [RecordingFilenameParam];
            }
            player.DashboardProcessors.Add (this);
            // The player reloads only when the path differs from the one it already holds, so a
            // second node on the same graph with the same file does not reload it.
            player.DashboardFile = filename;
            // Starts the player's timer at normal speed once a file is loaded. Frames that arrive
            // before base.Run marks this node running are dropped.
            if (player.DashboardFile != null)
                player.PlaybackSpeed = 1;
            // GraphOutputs must be set before Run, since the player is written into it here.
            GraphOutputs [CorePlayerOutput] = player;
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


        #region IRawDashboardProcessor Members

        public override void Process (byte[] data)
        {
            SendNewData (data);
        }

        #endregion
    }
}
