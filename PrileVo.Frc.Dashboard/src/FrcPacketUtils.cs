using System;
using System.IO.Hashing;

namespace PrileVo.Frc
{
    public static class FrcPacketUtils
    {
        /// <summary>
        /// The driver station ends each packet with a big-endian CRC-32 of the whole packet,
        /// computed with those last four bytes as zero.
        /// </summary>
        public static bool VerifyFrcCrc (byte[] packet)
        {
            int crcOffset = packet.Length - 4;
            uint stored = (uint)(packet [crcOffset] << 24 | packet [crcOffset + 1] << 16
                | packet [crcOffset + 2] << 8 | packet [crcOffset + 3]);
            byte[] zeroed = (byte[])packet.Clone ();
            Array.Clear (zeroed, crcOffset, 4);
            return Crc32.HashToUInt32 (zeroed) == stored;
        }
    }
}
