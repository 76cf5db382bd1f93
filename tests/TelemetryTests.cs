/*
 * Builds dashboard packets with Packets.Be and Packets.Build and checks that DashboardData2010
 * reads them, live over UDP through a ProcessingGraph and through direct Parse or Process calls.
 * Status and Io compose a status block and an I/O block whose fields the asserts trace back to
 * known values. Further tests cover blocks with no header or signature, an empty status block with
 * an oversized length, TrapErrors swallowing a failed parse, and the CRC check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using PrileVo.Frc;
using PrileVo.Frc.Dashboard.Clients;
using PrileVo.Frc.Dashboard.Clients.Raw;
using PrileVo.Frc.Dashboard.Model;
using PrileVo.Frc.Dashboard.ProcessingGraphs;
using Xunit;

namespace PrileVo.Tests
{
    public class TelemetryTests
    {
        static byte[] Target(double score)
        {
            // Three floats and four doubles make 44 bytes, the size Target.DataSize reports.
            return Packets.Be((float)score, 0.5f, -0.5f, 10.0, 3.0, 2.0, 0.9);
        }

        /// <summary>
        /// A status block with two targets; a null header leaves the header string out.
        /// </summary>
        static byte[] Status(string header, double heading, int time)
        {
            byte[] block = Packets.Be(0.25, heading, -2.0, 0.75, 2, Target(1.5), Target(2.5), time);
            // When a header is given, the string goes first, as the first argument to Packets.Be.
            return header == null ? block : Packets.Be(header, block);
        }

        /// <summary>
        /// An I/O block: analog input i of module m is 8m + i + 1.5, sidecar s has relays 0x1s
        /// forward and 0x2s reverse, and every PWM is 200.
        /// </summary>
        static byte[] Io(bool signature, byte solenoids)
        {
            var values = new List<object>();
            if (signature)
                values.Add("##1103IOData##");
            // Sixteen floats, eight per module, each 1.5 above its index: input 2 of module 1 is
            // index 10, so it reads 11.5.
            for (int i = 0; i < 16; i++)
                values.Add(i + 1.5f);
            for (int s = 0; s < 2; s++)
            {
                // Each sidecar has forward relays 0x1s, reverse relays 0x2s and two shorts,
                // followed by ten PWM bytes of 200.
                values.AddRange(new object[] { (byte)(0x10 + s), (byte)(0x20 + s), (short)0x0F0F, (short)0x00FF });
                values.AddRange(Enumerable.Repeat<object>((byte)200, 10));
            }
            // The solenoid byte comes last in the block, which is why the live test waits on it.
            values.Add(solenoids);
            return Packets.Be(values.ToArray());
        }

        [Fact]
        public void LiveTelemetryThroughTheGraph()
        {
            int port = Net.FreeUdpPort();
            var data = new DashboardData2010();
            // Reversing PWM 2 before any data arrives makes the 200 sent for it read back mirrored
            // as 55.
            data.StandardData.DigitalSidecars[0].Pwms[2].Reversed = true;
            var graph = new ProcessingGraph
            {
                DashboardClient = new DashboardClient { IncommingPort = port, DownstreamProcessors = { data } },
                CameraClient = new Keeper()
            };
            // A second node on the port shares its client: stopping it leaves the graph's listening.
            var leaving = new DashboardClient { IncommingPort = port };
            graph.Run();
            leaving.Run();
            leaving.Stop();
            // Packet number 7 carries a status block with a header and an I/O block with a
            // signature, with solenoids 0x5A.
            Net.SendUdp(port, Packets.Build(7, Status("##status##", 123.5, 4242), Io(true, 0x5A)));
            Net.WaitUntil(() => data.StandardData.SolenoidModules[0].Outputs == 0x5A);
            graph.Stop();

            Assert.Equal(7, data.NonUserData.PacketNumber);
            Assert.Equal(123.5, data.StatusData.CurrentHeading);
            Assert.Equal(4242, data.StatusData.Time);
            Assert.Equal(new[] { 1.5, 2.5 }, data.StatusData.Targets.Select(t => t.Score));
            IOData io = data.StandardData;
            Assert.Equal(11.5f, io.AnalogModules[1].Inputs[2]);
            Assert.Equal(0x21, io.DigitalSidecars[1].RelaysReverse);
            Assert.Equal(55, io.DigitalSidecars[0].Pwms[2].Value);
            Assert.Equal(200, io.DigitalSidecars[0].Pwms[3].Value);
            // The DigitalSidecar4 setter stores the given sidecar, and the getter then returns
            // that same object.
            io.DigitalSidecar4 = io.DigitalSidecars[1];
            Assert.Same(io.DigitalSidecars[1], io.DigitalSidecar4);
            // Stop closed the socket, so the port is free again.
            new UdpClient(port).Close();
        }

        [Fact]
        public void BlocksWithoutHeaderOrSignatureAreReadFromByteZero()
        {
            var data = new DashboardData2010();
            // With no header string and no I/O signature, both blocks must still be read from
            // their first byte.
            data.Parse(Packets.Build(1, Status(null, 90.0, 11), Io(false, 0x3C)));

            Assert.Equal(90.0, data.StatusData.CurrentHeading);
            Assert.Equal(11, data.StatusData.Time);
            Assert.Equal(1.5f, data.StandardData.AnalogModules[0].Inputs[0]);
            Assert.Equal(0x3C, data.StandardData.SolenoidModules[0].Outputs);
        }

        [Fact]
        public void AZeroStatusLengthKeepsTheStatusAndALengthPastTheEndIsClipped()
        {
            var data = new DashboardData2010();
            data.Parse(Packets.Build(1, Status("##status##", 45.0, 1), Io(true, 1)));
            // The second packet has an empty status block and a trailing 5000 that, per the test's
            // name, is a length past the packet's end. It must be clipped rather than fail.
            data.Parse(Packets.Build(2, new byte[0], Io(true, 2), 5000));

            // Heading and time still come from the first packet, while the solenoids update to 2.
            Assert.Equal(45.0, data.StatusData.CurrentHeading);
            Assert.Equal(1, data.StatusData.Time);
            Assert.Equal(2, data.StandardData.SolenoidModules[0].Outputs);
        }

        [Fact]
        public void WithTrapErrorsABadPacketIsDroppedAndTheNextStillArrives()
        {
            // Ten zero bytes are too short for a status block, so reading runs off its end.
            byte[] bad = Packets.Build(1, new byte[10], Io(true, 1));
            var data = new DashboardData2010();
            Assert.Throws<EndOfStreamException>(() => data.Process(bad));

            data.TrapErrors = true;
            // With TrapErrors set, the same bad packet is swallowed and the good packet after it
            // still parses.
            data.Process(bad);
            data.Process(Packets.Build(2, Status("##status##", 30.0, 5), Io(true, 1)));
            Assert.Equal(30.0, data.StatusData.CurrentHeading);
        }

        [Fact]
        public void CrcFailsOnceAByteChanges()
        {
            // The CRC-32 that zlib gives bytes 1 to 10 followed by four zeros.
            byte[] packet = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 0x2A, 0x09, 0x30, 0x51 };
            Assert.True(FrcPacketUtils.VerifyFrcCrc(packet));
            // Changing one bit of the data while leaving the CRC bytes alone must make the check
            // fail.
            packet[3] ^= 1;
            Assert.False(FrcPacketUtils.VerifyFrcCrc(packet));
        }
    }
}
