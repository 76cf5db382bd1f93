/*
 * Records telemetry packets and camera images to .frcreplay files and plays them back with
 * CoreRecordPlayer. Record writes image and packet pairs through CoreDataRecorder into a temp
 * folder for each test, which the constructor creates and Dispose deletes. Player wires keepers to
 * a player's dashboard and camera outputs. The tests cover a full record and replay through two
 * ProcessingGraphs, which file versions load, a frame that fails its CRC, looping or pausing at
 * the end, and the seek and speed calls of a playback control. With PlaybackSpeed at 0 the player
 * stays still, and frames are then sent only through CurrentFrame and AdvanceFrames.
 */
using System;
using System.IO;
using System.Linq;
using PrileVo.Frc.Dashboard.Camera;
using PrileVo.Frc.Dashboard.Clients.Playback;
using PrileVo.Frc.Dashboard.Clients.Playback.Core;
using PrileVo.Frc.Dashboard.Clients.Raw;
using PrileVo.Frc.Dashboard.ProcessingGraphs;
using Xunit;

namespace PrileVo.Tests
{
    public class RecordingTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID folder for each test instance keeps tests from sharing recordings.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public RecordingTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            // The recursive delete also removes the recordings folder and anything built inside
            // the test folder.
            Directory.Delete(folder, true);
        }

        static byte[] Packet(int number)
        {
            // The packet number is also its single byte of user data, so packets differ in content
            // as well as in number.
            return Packets.WithUserData(number, new[] { (byte)number });
        }

        static CoreRecordPlayer Player(string file, Keeper telemetry, Keeper images)
        {
            var player = new CoreRecordPlayer(file);
            player.DashboardProcessors.Add(telemetry);
            player.CameraProcessors.Add(images);
            return player;
        }

        /// <summary>
        /// Records the packets through CoreDataRecorder, each after the image given beside it, if
        /// any, and returns the file.
        /// </summary>
        string Record(params byte[][] imagesAndPackets)
        {
            // A folder inside the test's, since the images folder is built beside the recordings'.
            var recorder = new CoreDataRecorder { DataDirectory = Path.Combine(folder, "recordings") };
            recorder.Open();
            // Arguments come in pairs, image then packet, so the index steps by two. A null image
            // records the packet alone, and an odd count would read past the end.
            for (int i = 0; i < imagesAndPackets.Length; i += 2)
            {
                if (imagesAndPackets[i] != null)
                    recorder.RecordImageData(imagesAndPackets[i]);
                recorder.RecordDashboardData(imagesAndPackets[i + 1]);
            }
            recorder.Close();
            // Close comes before the lookup, and Single requires exactly one recording in the
            // folder.
            return Directory.GetFiles(recorder.DataDirectory, "*.frcreplay").Single();
        }

        [Fact]
        public void RecordThenReplay()
        {
            string workingFolder = Directory.GetCurrentDirectory();
            // The working directory is moved into the test folder so anything written relative to
            // it lands there. It is restored in finally.
            Directory.SetCurrentDirectory(folder);
            try
            {
                int telemetryPort = Net.FreeUdpPort();
                int cameraPort = Net.FreeTcpPort();
                var forwarder = new CameraForwarder { ListenerPort = cameraPort };
                var telemetryKept = new Keeper();
                var imagesKept = new Keeper();
                var recording = new ProcessingGraph
                {
                    DashboardClient = new DashboardClient { IncommingPort = telemetryPort, DownstreamProcessors = { new DashboardRecorder(), telemetryKept } },
                    CameraClient = new CameraClient { HostName = "localhost", PortNumber = cameraPort, DownstreamProcessors = { new CameraRecorder(), imagesKept } }
                };
                forwarder.Run();
                recording.Run();
                byte[] imageA = { 0xFF, 0xD8, 1 }, imageB = { 0xFF, 0xD8, 2 };
                byte[][] packets = Enumerable.Range(0, 3).Select(Packet).ToArray();
                // Image A until the camera's viewer is connected, then the packets with B between.
                Net.WaitUntil(() =>
                {
                    forwarder.Process(imageA);
                    System.Threading.Thread.Sleep(30);
                    return imagesKept.Received.Count > 0;
                });
                // Each send waits for the previous step to be seen, which fixes the order image A,
                // packet 0, image B, packets 1 and 2.
                Net.SendUdp(telemetryPort, packets[0]);
                Net.WaitUntil(() => telemetryKept.Received.Count == 1);
                forwarder.Process(imageB);
                Net.WaitUntil(() => imagesKept.Received.Last().SequenceEqual(imageB));
                Net.SendUdp(telemetryPort, packets[1]);
                Net.SendUdp(telemetryPort, packets[2]);
                Net.WaitUntil(() => telemetryKept.Received.Count == 3);
                // Both the graph and the forwarder are stopped before the replay reads the
                // recording.
                recording.Stop();
                forwarder.Stop();

                var replayedTelemetry = new Keeper();
                var replayedImages = new Keeper();
                var replay = new ProcessingGraph
                {
                    DashboardClient = new DashboardRecordPlayer { DownstreamProcessors = { replayedTelemetry } },
                    CameraClient = new CameraRecordPlayer { DownstreamProcessors = { replayedImages } }
                };
                // The replay file is looked up in the fixed recordings folder, and Single needs
                // exactly one .frcreplay there.
                replay.GraphParameters[DashboardRecordPlayer.RecordingFilenameParam] =
                    Directory.GetFiles(@"C:\DashboardRecordings", "*.frcreplay").Single();
                replay.Run();
                // The dashboard player publishes its CoreRecordPlayer as a graph output, which is
                // how the test steers playback.
                var player = (CoreRecordPlayer)replay.GraphOutputs[DashboardRecordPlayer.CorePlayerOutput];
                player.PlaybackSpeed = 0;
                // Last, then three steps on: the replay wraps to the first packet and plays through.
                player.CurrentFrame = player.FrameCount - 1;
                for (int i = 0; i < 3; i++)
                    player.AdvanceFrames(1);
                replay.Stop();

                Assert.Equal(new[] { packets[2], packets[0], packets[1], packets[2] }, replayedTelemetry.Received);
                // Replay yields exactly one image A and one image B, even though the warm-up may
                // have kept several copies of A.
                Assert.Equal(new[] { imageA, imageB }, replayedImages.Received);
            }
            finally
            {
                // The working directory is process-wide, so it is restored even when the test
                // fails.
                Directory.SetCurrentDirectory(workingFolder);
            }
        }

        [Fact]
        public void VersionZeroPlaysAndOtherVersionsThrow()
        {
            string oldFile = Path.Combine(folder, "old.frcreplay");
            // Two bare packets with no header make a version-zero file. One step sends only
            // Packet(1), which shows that loading does not send the first frame.
            File.WriteAllBytes(oldFile, Packet(0).Concat(Packet(1)).ToArray());
            var telemetry = new Keeper();
            Player(oldFile, telemetry, new Keeper()).AdvanceFrames(1);
            Assert.Equal(Packet(1), telemetry.Received.Single());
            // Loading closed the file, so it can be written again.
            File.WriteAllBytes(oldFile, Packet(0));

            string newFile = Path.Combine(folder, "new.frcreplay");
            // A file that starts with two ints, the second being 2, is refused with
            // InvalidOperationException.
            File.WriteAllBytes(newFile, BitConverter.GetBytes(1103).Concat(BitConverter.GetBytes(2)).Concat(Packet(0)).ToArray());
            Assert.Throws<InvalidOperationException>(() => new CoreRecordPlayer(newFile));
            // Rewriting the file shows that the failed load also let go of it.
            File.WriteAllBytes(newFile, Packet(0));
        }

        [Fact]
        public void AFrameThatFailsItsCrcSendsOnlyItsImage()
        {
            byte[] bad = Packet(1);
            // Flipping one bit inside the packet makes its CRC check fail on playback.
            bad[30] ^= 1;
            var telemetry = new Keeper();
            var images = new Keeper();
            // Frame 0 is packet 0 alone, and frame 1 is image 9 followed by the bad packet.
            // Stepping to frame 1 sends the image and drops the packet.
            Player(Record(null, Packet(0), new byte[] { 9 }, bad), telemetry, images).AdvanceFrames(1);

            Assert.Empty(telemetry.Received);
            Assert.Equal(new byte[] { 9 }, images.Received.Single());
        }

        [Fact]
        public void AtTheEndLoopGoesBackToTheFirstFrameElsePlaybackPauses()
        {
            var telemetry = new Keeper();
            var player = Player(Record(null, Packet(0), null, Packet(1)), telemetry, new Keeper());
            // Setting CurrentFrame sends Packet(1) at once, which is the first entry checked
            // below.
            player.CurrentFrame = 1;
            player.Loop = false;
            player.PlaybackSpeed = 1;
            // With Loop off, stepping past the last frame sends nothing, stays on frame 1 and
            // pauses by setting PlaybackSpeed to 0.
            player.AdvanceFrames(1);
            Assert.Equal(0, player.PlaybackSpeed);
            Assert.Equal(1, player.CurrentFrame);

            player.Loop = true;
            // With Loop on, the same step wraps to frame 0 and sends Packet(0).
            player.AdvanceFrames(1);
            Assert.Equal(0, player.CurrentFrame);
            Assert.Equal(new[] { Packet(1), Packet(0) }, telemetry.Received);
        }

        /// <summary>
        /// What PlaybackControl's buttons call: Play, Pause, Last, Back, First and Next.
        /// </summary>
        [Fact]
        public void PlaybackControlCalls()
        {
            byte[][] frames = Enumerable.Range(0, 6).Select(Packet).ToArray();
            var telemetry = new Keeper();
            // Each of the six packets is recorded with no image, which gives six frames.
            var player = Player(Record(frames.SelectMany(f => new[] { null, f }).ToArray()), telemetry, new Keeper());

            player.PlaybackSpeed = 1;
            Net.WaitUntil(() => telemetry.Received.Count >= 2);
            player.PlaybackSpeed = 0;
            // The first sleep lets any frame already under way land. The count must then stay the
            // same for the next 200 ms.
            System.Threading.Thread.Sleep(100);
            int kept = telemetry.Received.Count;
            System.Threading.Thread.Sleep(200);
            Assert.Equal(kept, telemetry.Received.Count);
            // Slow motion: under a quarter of normal speed still plays, a frame a tick.
            player.PlaybackSpeed = 0.2;
            Net.WaitUntil(() => telemetry.Received.Count > kept);
            player.PlaybackSpeed = 0;

            telemetry.Received.Clear();
            // Last sends frame 5, Back steps to 4, First sends 0 and Next steps to 1, in the order
            // the assert lists.
            player.CurrentFrame = player.FrameCount - 1;
            player.AdvanceFrames(-1);
            player.CurrentFrame = 0;
            player.AdvanceFrames(1);
            Assert.Equal(new[] { frames[5], frames[4], frames[0], frames[1] }, telemetry.Received);
        }
    }
}
