// Stand-in for MiscUtil's EndianBitConverter, written from this project's callers: only the
// members they call, converting big-endian for real.
using System;

namespace MiscUtil.Conversion
{
    /// <summary>
    /// Converts between values and bytes in one fixed byte order.
    /// </summary>
    public abstract class EndianBitConverter
    {
        private readonly bool littleEndian;

        protected EndianBitConverter (bool littleEndian)
        {
            this.littleEndian = littleEndian;
        }

        public byte[] GetBytes (int value)
        {
            return Arrange (BitConverter.GetBytes (value));
        }

        /// <summary>
        /// Turns bytes in the machine's order into this converter's order, and back: the same swap
        /// serves both ways.
        /// </summary>
        internal byte[] Arrange (byte[] bytes)
        {
            if (BitConverter.IsLittleEndian != littleEndian)
                Array.Reverse (bytes);
            return bytes;
        }
    }

    public class BigEndianBitConverter : EndianBitConverter
    {
        public BigEndianBitConverter () : base (false)
        {
        }
    }
}
