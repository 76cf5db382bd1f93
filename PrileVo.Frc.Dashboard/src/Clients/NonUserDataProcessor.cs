using System;

namespace PrileVo.Frc.Dashboard.Clients
{
    /// <summary>
    /// Splits a driver station packet: a 26-byte header of its own, the robot's user data, and the
    /// CRC in the last four bytes.
    /// </summary>
    public class NonUserDataProcessor
    {
        private const int HeaderSize = 26;
        private const int CrcSize = 4;

        public NonUserDataProcessor ()
        {
            DataObject = new NonUserData ();
        }

        public NonUserData DataObject { get; set; }

        /// <summary>
        /// Stores the header's packet number (bytes 0 and 1, big-endian) and the driver station's
        /// digital inputs and outputs (bytes 2 and 3) in DataObject, and returns the user data.
        /// </summary>
        public byte[] Parse (byte[] packet)
        {
            DataObject.PacketNumber = packet [0] << 8 | packet [1];
            DataObject.DsDigitalInputs = packet [2];
            DataObject.DsDigitalOutputs = packet [3];

            byte[] userData = new byte[packet.Length - HeaderSize - CrcSize];
            Array.Copy (packet, HeaderSize, userData, 0, userData.Length);
            return userData;
        }
    }
}
