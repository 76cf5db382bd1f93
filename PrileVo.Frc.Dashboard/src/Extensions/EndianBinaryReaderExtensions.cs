using System.Text;
using MiscUtil.IO;

namespace PrileVo.Frc.Dashboard.Extensions
{
    public static class EndianBinaryReaderExtensions
    {
        /// <summary>
        /// Reads a string as the robot writes it: an Int32 length in the reader's byte order, then
        /// that many ASCII bytes. A length of 0 or less, or one longer than the bytes left, means
        /// the packet has no string there, and "" is returned.
        /// </summary>
        public static string ReadFrcString (this EndianBinaryReader reader)
        {
            int length = reader.ReadInt32 ();
            if (length <= 0 || length > reader.BaseStream.Length - reader.BaseStream.Position)
                return "";
            return Encoding.ASCII.GetString (reader.ReadBytes (length));
        }
    }
}
