/*
 * Checks ProcessingGraph wiring and a few helpers. Running a graph hands its TreeID and its shared
 * parameter and output dictionaries to every node reached from the dashboard and camera clients,
 * and Stop stops them all. Live UDP telemetry passes unchanged through a forwarder, and UI proxies
 * given no dispatcher drop what they get. Smaller cases cover DisposeIfNotNull, reversed Pwm
 * values and reading a Target from bytes built by Packets.Be.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using PrileVo.Frc.Dashboard.Clients;
using PrileVo.Frc.Dashboard.Clients.Playback;
using PrileVo.Frc.Dashboard.Clients.Raw;
using PrileVo.Frc.Dashboard.Model;
using PrileVo.Frc.Dashboard.ProcessingGraphs;
using PrileVo.Utilities;
using Xunit;

namespace PrileVo.Tests
{
    public class GraphTests
    {
        [Fact]
        public void RunHandsTheGraphToEveryNodeAndStopStopsThem()
        {
            var data = new DashboardData2010();
            var kept = new Keeper();
            var divider = new DashboardDivider { DownstreamProcessors = { data, kept } };
            var camera = new Keeper();
            var graph = new ProcessingGraph { DashboardClient = divider, CameraClient = camera };
            graph.Run();
            // Run is called twice, and the Runs counts of one below show that the second call does
            // not run the nodes again.
            graph.Run();

            foreach (var node in new IRawDashboardProcessor[] { divider, data, kept, camera })
            {
                // Every node, including those below the divider, gets the graph's ID and the very
                // same parameter and output objects.
                Assert.Equal(graph.TreeID, node.GraphID);
                Assert.Same(graph.GraphParameters, node.GraphParameters);
                Assert.Same(graph.GraphOutputs, node.GraphOutputs);
            }
            // Running DashboardData2010 publishes the instance itself into the graph outputs under
            // its OutputKey.
            Assert.Same(data, graph.GraphOutputs[DashboardData2010.OutputKey]);
            Assert.Equal(1, kept.Runs);
            Assert.Equal(1, camera.Runs);

            graph.Stop();
            Assert.False(kept.Running || camera.Running || data.IsRunning);
            // After Stop the divider no longer passes data down, so the keeper stays empty.
            divider.Process(new byte[1]);
            Assert.Empty(kept.Received);
        }

        [Fact]
        public void TelemetryIsForwarded()
        {
            int port = Net.FreeUdpPort();
            // Port 0 lets the system pick a free port for the receiver, which is read back from
            // LocalEndPoint.
            using (var receiver = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                // The five-second timeout makes Receive throw rather than hang if nothing is
                // forwarded.
                receiver.Client.ReceiveTimeout = 5000;
                int forwardPort = ((IPEndPoint)receiver.Client.LocalEndPoint).Port;
                var graph = new ProcessingGraph
                {
                    DashboardClient = new DashboardClient { IncommingPort = port, DownstreamProcessors = { new DashboardForwarder("127.0.0.1", forwardPort) } },
                    CameraClient = new Keeper()
                };
                graph.Run();
                byte[] packet = Packets.WithUserData(3, new byte[] { 1, 2, 3 });
                Net.SendUdp(port, packet);
                var from = new IPEndPoint(IPAddress.Any, 0);
                byte[] forwarded = receiver.Receive(ref from);
                graph.Stop();

                // The forwarder resends the whole packet, byte for byte.
                Assert.Equal(packet, forwarded);
            }
        }

        [Fact]
        public void ProxiesWithoutADispatcherDropTheData()
        {
            var telemetry = new Keeper();
            var images = new Keeper();
            var graph = new ProcessingGraph
            {
                DashboardClient = new UIDashboardProxy { DownstreamProcessors = { telemetry } },
                CameraClient = new UICameraProxy { DownstreamProcessors = { images } }
            };
            graph.Run();
            // Run gave the proxies no dispatcher, so both Process calls must leave their keepers
            // empty.
            graph.DashboardClient.Process(new byte[1]);
            graph.CameraClient.Process(new byte[1]);

            Assert.Empty(telemetry.Received);
            Assert.Empty(images.Received);
        }

        [Fact]
        public void DisposeIfNotNull()
        {
            var stream = new MemoryStream();
            // The stream is disposed and can no longer be read. The null call below must not
            // throw, since an extension method runs on a null receiver.
            stream.DisposeIfNotNull();
            Assert.False(stream.CanRead);
            ((MemoryStream)null).DisposeIfNotNull();
        }

        [Fact]
        public void AReversedPwmMirrorsItsValueWithinMinAndMax()
        {
            var pwm = new Pwm { Min = 10, Max = 110 };
            pwm.Value = 30;
            Assert.Equal(30, pwm.Value);
            pwm.Reversed = true;
            // Reversed mirrors the value within the range: 10 + 110 − 30 gives 90.
            pwm.Value = 30;
            Assert.Equal(90, pwm.Value);
        }

        [Fact]
        public void ATargetIsReadFromItsBytes()
        {
            var target = new Target(Packets.Be(0.75f, 1.5f, -2.5f, 30.0, 4.0, 2.0, 0.5));

            // Three floats and four doubles take 3×4 + 4×8 = 44 bytes, the size DataSize reports.
            Assert.Equal(44, Target.DataSize);
            // 0.75 is exactly representable as a float, so the Score double compares equal.
            Assert.Equal(0.75, target.Score);
            Assert.Equal(1.5f, target.Position.X);
            Assert.Equal(-2.5f, target.Position.Y);
            Assert.Equal(new[] { 30.0, 4.0, 2.0, 0.5 }, new[] { target.Rotation, target.MajorRadius, target.MinorRadius, target.RawScore });
        }
    }
}
