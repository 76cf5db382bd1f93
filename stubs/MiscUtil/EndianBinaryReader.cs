// Stand-in for MiscUtil's EndianBinaryReader, written from this project's callers: only the
// members they call, reading in the converter's byte order for real.
using System;
using System.IO;
using MiscUtil.Conversion;

namespace MiscUtil.IO
{
    /// <summary>
    /// A BinaryReader whose numbers are read in the given converter's byte order. ReadByte,
    /// ReadBytes, BaseStream and Dispose are BinaryReader's own.
    /// </summary>
    public class EndianBinaryReader : BinaryReader
    {
        private readonly EndianBitConverter bitConverter;

        public EndianBinaryReader (EndianBitConverter bitConverter, Stream stream) : base (stream)
        {
            this.bitConverter = bitConverter;
        }

        public override short ReadInt16 ()
        {
            return BitConverter.ToInt16 (ReadArranged (2), 0);
        }

        public override int ReadInt32 ()
        {
            return BitConverter.ToInt32 (ReadArranged (4), 0);
        }

        public override float ReadSingle ()
        {
            return BitConverter.ToSingle (ReadArranged (4), 0);
        }

        public override double ReadDouble ()
        {
            return BitConverter.ToDouble (ReadArranged (8), 0);
        }

        /// <summary>
        /// Reads count bytes in the machine's order; fewer left in the stream throws.
        /// </summary>
        private byte[] ReadArranged (int count)
        {
            byte[] bytes = ReadBytes (count);
            if (bytes.Length < count)
                throw new EndOfStreamException ();
            return bitConverter.Arrange (bytes);
        }
    }
}
