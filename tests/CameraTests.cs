/*
 * Drives camera frames over loopback TCP from a CameraForwarder to CameraClient viewers and checks
 * that they arrive whole and in order, that a raw viewer which went away doesn't block the next,
 * and how TeamNumber derives HostName. Each network test takes a free port, runs the forwarder
 * before the client, and feeds frames until one is kept so the viewer is known to be connected. It
 * then stops the client before the forwarder.
 */
using System.Linq;
using System.Net.Sockets;
using PrileVo.Frc.Dashboard.Camera;
using Xunit;

namespace PrileVo.Tests
{
    public class CameraTests
    {
        /// <summary>
        /// Feeds frame into the forwarder until a frame reaches the keeper: a viewer is connected.
        /// </summary>
        static void FeedUntilKept(CameraForwarder forwarder, byte[] frame, Keeper keeper)
        {
            // The client connects on its own time, and a frame fed before its viewer is attached
            // may not reach the keeper. So the frame is fed again every 30 ms until one is kept.
            Net.WaitUntil(() =>
            {
                forwarder.Process(frame);
                System.Threading.Thread.Sleep(30);
                return keeper.Received.Count > 0;
            });
        }

        [Fact]
        public void FramesPassFromForwarderToClient()
        {
            int port = Net.FreeTcpPort();
            var forwarder = new CameraForwarder { ListenerPort = port };
            var keeper = new Keeper();
            var client = new CameraClient { HostName = "localhost", PortNumber = port, DownstreamProcessors = { keeper } };
            // A second node on the same camera shares its client: stopping it leaves this one's reading.
            var leaving = new CameraClient { HostName = "localhost", PortNumber = port };
            forwarder.Run();
            client.Run();
            leaving.Run();
            // Stopping the second client must leave the first one reading, which the warm-up below
            // then proves.
            leaving.Stop();
            byte[] warmUp = { 0 };
            FeedUntilKept(forwarder, warmUp, keeper);

            // A 5000-byte frame of bytes counting 0 to 255 over and over, followed by a four-byte
            // frame, checks that large and small frames keep their boundaries and their order.
            byte[] first = Enumerable.Range(0, 5000).Select(i => (byte)i).ToArray();
            byte[] second = { 0xFF, 0xD8, 0xFF, 0xD9 };
            forwarder.Process(first);
            forwarder.Process(second);
            Net.WaitUntil(() => keeper.Received.Last().SequenceEqual(second));
            client.Stop();
            forwarder.Stop();

            // Several warm-up frames may have been kept, so they are skipped before the rest is
            // compared with exactly first then second.
            Assert.Equal(new[] { first, second }, keeper.Received.SkipWhile(f => f.SequenceEqual(warmUp)));
        }

        [Fact]
        public void AViewerThatWentAwayDoesNotStopTheNext()
        {
            int port = Net.FreeTcpPort();
            var forwarder = new CameraForwarder { ListenerPort = port };
            forwarder.Run();
            var gone = new TcpClient();
            // Connect is retried until the forwarder's listener is up, and a SocketException just
            // means trying again.
            Net.WaitUntil(() =>
            {
                try { gone.Connect("127.0.0.1", port); } catch (SocketException) { }
                return gone.Connected;
            });
            // The pause gives the forwarder time to accept this viewer before it closes, so there
            // is a dead connection for it to cope with.
            System.Threading.Thread.Sleep(100);
            gone.Close();

            var keeper = new Keeper();
            var client = new CameraClient { HostName = "localhost", PortNumber = port, DownstreamProcessors = { keeper } };
            client.Run();
            FeedUntilKept(forwarder, new byte[] { 1, 2, 3 }, keeper);
            int kept = keeper.Received.Count;
            for (int i = 0; i < 3; i++)
                forwarder.Process(new byte[] { 4 });
            // All three frames fed after the dead viewer must reach the new client.
            Net.WaitUntil(() => keeper.Received.Count == kept + 3);
            client.Stop();
            forwarder.Stop();
        }

        [Fact]
        public void TeamNumberSetsTheHostUntilTheHostIsSet()
        {
            var client = new CameraClient { TeamNumber = 1103 };
            Assert.Equal("10.11.3.2", client.HostName);
            client.TeamNumber = 254;
            Assert.Equal("10.2.54.2", client.HostName);

            // Once HostName is set directly, later TeamNumber changes no longer overwrite it.
            client.HostName = "localhost";
            client.TeamNumber = 1114;
            Assert.Equal("localhost", client.HostName);
        }
    }
}
