using System;
using System.IO;

namespace PrileVo.Frc.Dashboard.Clients.Playback.Core
{
    /// <summary>
    /// Writes what CoreRecordPlayer replays, version 1 of its format: little-endian Int32 1103,
    /// Int32 1, Boolean true, then for each telemetry packet an Int64 image id and the packet.
    /// Images and telemetry arrive on two threads, so each write holds the lock.
    /// </summary>
    public class CoreDataRecorder
    {
        private BinaryWriter writer;
        private string imageDirectory;
        private long lastImageId;
        private long pendingImageId;

        public string DataDirectory { get; set; }

        public bool IsOpen
        {
            get
            {
                return writer != null;
            }
        }

        /// <summary>
        /// Starts a new file in DataDirectory, named by the time, with the images folder beside it.
        /// </summary>
        public void Open ()
        {
            lock (this) {
                Directory.CreateDirectory (DataDirectory);
                string fileName = Path.Combine (DataDirectory, DateTime.Now.ToString ("yyyy-MM-dd_HH-mm-ss-fff") + ".frcreplay");
                // Built as CoreRecordPlayer builds it, so the player finds the images on any platform.
                imageDirectory = string.Format ("{0}\\images", new FileInfo (fileName).DirectoryName);
                Directory.CreateDirectory (imageDirectory);
                writer = new BinaryWriter (new FileStream (fileName, FileMode.Create, FileAccess.Write));
                writer.Write (1103);
                writer.Write (1);
                writer.Write (true);
            }
        }

        public void Close ()
        {
            lock (this) {
                writer.Close ();
                writer = null;
            }
        }

        /// <summary>
        /// Stores the image as its id with .jpg. The id is the clock's ticks, so it is never 0 and
        /// does not repeat across recordings in one folder.
        /// </summary>
        public void RecordImageData (byte[] data)
        {
            lock (this) {
                lastImageId = Math.Max (DateTime.UtcNow.Ticks, lastImageId + 1);
                File.WriteAllBytes (string.Format ("{0}\\{1}.jpg", imageDirectory, lastImageId), data);
                pendingImageId = lastImageId;
            }
        }

        /// <summary>
        /// Writes the packet after the id of the newest image recorded since the previous packet,
        /// or 0 when there was none.
        /// </summary>
        public void RecordDashboardData (byte[] data)
        {
            lock (this) {
                writer.Write (pendingImageId);
                writer.Write (data);
                pendingImageId = 0;
            }
        }
    }
}
