using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Hashing;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using PrileVo.Frc.Dashboard.Clients;
using Xunit;

// The library's client, recorder and player managers are static dictionaries that the program
// fills from one thread, its window's; the tests do the same.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PrileVo.Tests
{
    /// <summary>
    /// A node of either tree that keeps what it is given and notes what the graph hands it.
    /// </summary>
    public class Keeper : IRawDashboardProcessor, IRawCameraProcessor
    {
        public readonly List<byte[]> Received = new List<byte[]>();
        public int Runs;
        public bool Running;

        public Guid GraphID { get; set; }
        public Dictionary<string, object> GraphParameters { get; set; }
        public Dictionary<string, object> GraphOutputs { get; set; }

        public void Process(byte[] data)
        {
            lock (Received)
                Received.Add(data);
        }

        public void Run()
        {
            Runs++;
            Running = true;
        }

        public void Stop()
        {
            Running = false;
        }
    }

    public static class Net
    {
        public static int FreeUdpPort()
        {
            using (var socket = new UdpClient(0))
                return ((IPEndPoint)socket.Client.LocalEndPoint).Port;
        }

        public static int FreeTcpPort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static void SendUdp(int port, byte[] data)
        {
            using (var socket = new UdpClient())
                socket.Send(data, data.Length, "127.0.0.1", port);
        }

        public static void WaitUntil(Func<bool> condition)
        {
            for (int i = 0; i < 250 && !condition(); i++)
                Thread.Sleep(20);
            Assert.True(condition());
        }
    }

    /// <summary>
    /// Builds packets as the driver station sends them to the dashboard.
    /// </summary>
    public static class Packets
    {
        public const int Size = 1018;

        /// <summary>
        /// Big-endian bytes of each value; a string goes as an Int32 length and its ASCII bytes.
        /// </summary>
        public static byte[] Be(params object[] values)
        {
            var stream = new MemoryStream();
            foreach (object value in values)
            {
                byte[] bytes;
                if (value is int) bytes = BitConverter.GetBytes((int)value);
                else if (value is short) bytes = BitConverter.GetBytes((short)value);
                else if (value is double) bytes = BitConverter.GetBytes((double)value);
                else if (value is float) bytes = BitConverter.GetBytes((float)value);
                else if (value is byte) bytes = new[] { (byte)value };
                else if (value is string) bytes = Be(((string)value).Length, Encoding.ASCII.GetBytes((string)value));
                else bytes = (byte[])value;
                if (BitConverter.IsLittleEndian && !(value is byte[]) && !(value is string))
                    Array.Reverse(bytes);
                stream.Write(bytes, 0, bytes.Length);
            }
            return stream.ToArray();
        }

        /// <summary>
        /// A whole packet: the 26-byte header with the packet number, the user data as
        /// DashboardData2010 reads it (update number, status length and block, two I/O lengths and
        /// the I/O block), zeros, and the CRC.
        /// </summary>
        public static byte[] Build(int number, byte[] status, byte[] io, int? ioLength = null)
        {
            int length = ioLength ?? io.Length;
            return WithUserData(number, Be((byte)1, status.Length, status, length, length, io));
        }

        public static byte[] WithUserData(int number, byte[] userData)
        {
            var packet = new byte[Size];
            packet[0] = (byte)(number >> 8);
            packet[1] = (byte)number;
            userData.CopyTo(packet, 26);
            return WithCrc(packet);
        }

        public static byte[] WithCrc(byte[] packet)
        {
            Array.Clear(packet, packet.Length - 4, 4);
            Be((int)Crc32.HashToUInt32(packet)).CopyTo(packet, packet.Length - 4);
            return packet;
        }
    }
}
