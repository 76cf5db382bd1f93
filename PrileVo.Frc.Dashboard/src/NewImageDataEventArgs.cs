using System;

namespace PrileVo.Frc.Dashboard
{
	/// <summary>
	/// Very simple event that merely extends the basic event to contain a
	/// byte array so that we can pass the raw data along.
	/// </summary>
	public class NewImageDataEventArgs : EventArgs
	{

		public NewImageDataEventArgs(byte[] data)
		{
			// The array is stored as given, not copied, so later writes by the caller show through
			// to handlers.
			ImageData = data;
		}

		private byte[] _imageData;

        public byte[] ImageData
        {
            get { return _imageData; }
            set { _imageData = value; }
        }
	}
}
