/*
 * Decodes each dashboard packet into the status and I/O models. The non-user processor strips its
 * own part and returns the rest. That rest is read big-endian as a leading byte, a length-prefixed
 * status block, one more Int32, and a length-prefixed I/O block. Each block updates StatusData or
 * StandardData in place, but only when its stated length is positive. Process wraps Parse and
 * swallows any exception while TrapErrors is set. When the tree ID changes, the object stores
 * itself in GraphOutputs under OutputKey, so other parts of the graph can look it up.
 */
using System;
using System.IO;
using System.Linq;
using System.ComponentModel;

using PrileVo.Frc.Dashboard.Extensions;
using MiscUtil.Conversion;
using MiscUtil.IO;


namespace PrileVo.Frc.Dashboard.Clients
{
	public class DashboardData2010 : DashboardProcessor, INotifyPropertyChanged
	{
		/// <summary>
		/// Key under which this object is placed in the shared GraphOutputs dictionary.
		/// </summary>
		public static string OutputKey = "PrileVo.Frc.Dashboard.Clients.DashboardData2010.Output";
		
		private NonUserDataProcessor nonUserProc;

    #region Properties


    private PrileVo.Frc.Dashboard.Model.StatusData statusData;
    private PrileVo.Frc.Dashboard.Model.IOData ioData;

    #endregion

    #region PropertyChanged

    public event PropertyChangedEventHandler PropertyChanged;

    public void RaisePropertyChanged(string property)
    {
	    if (PropertyChanged != null)
	    {
		    PropertyChanged(this, new PropertyChangedEventArgs(property));
	    }
    }

    #endregion

    public DashboardData2010()
			:base()
		{
			ioData = new PrileVo.Frc.Dashboard.Model.IOData();
      StatusData = new PrileVo.Frc.Dashboard.Model.StatusData();
      nonUserProc = new NonUserDataProcessor();
		}

		public void Parse(byte[] data)
		{
			// Just get rid of it first thing
			byte[] dataWithoutCrc = nonUserProc.Parse(data);
      // The CRC check uses the full packet, not the stripped one, and runs only in debug builds.
      System.Diagnostics.Debug.Assert(FrcPacketUtils.VerifyFrcCrc(data));

			// Create a reader that witll read the data in big endian from the properly sized array
			using (MemoryStream ms = new MemoryStream(dataWithoutCrc))
			{
				using (EndianBinaryReader reader = 
						new EndianBinaryReader(new BigEndianBitConverter(), ms))
				{
					// Read and discard first byte
					reader.ReadByte();

					// Get the gostatus data
					int goStatusBufferSize = reader.ReadInt32();
          // The buffer can be shorter than the stated size if the packet ends early. A negative
          // size reads nothing.
          byte[] goStatusBuffer = reader.ReadBytes(BoundedLength(goStatusBufferSize, ms));

          // The test uses the stated size, not the buffer length, so a positive size with fewer
          // bytes left still updates from the shorter buffer.
          if (goStatusBufferSize > 0)
          {
            StatusData.Update(goStatusBuffer);
          }


					// Get the I/O data
					reader.ReadInt32();
					// The Int32 read just before this one is skipped unused. This one is the I/O
					// block length.
					int ioDataSize = reader.ReadInt32();

					byte[] ioDataBuffer = reader.ReadBytes(BoundedLength(ioDataSize, ms));
          if (ioDataSize > 0)
          {
            ioData.Update(ioDataBuffer);
          }
				}
			}
		}

    /// <summary>
    /// Clips length to the bytes left in the stream. With 20 bytes left, 100 gives 20, 8 gives 8
    /// and -1 gives 0.
    /// </summary>
    private static int BoundedLength(int length, Stream stream)
    {
      long remaining = stream.Length - stream.Position;
      return length > remaining ? (int)remaining : Math.Max(length, 0);
    }

    public NonUserData NonUserData
    {
      // Forwards to the non-user processor's model, so a replacement set here is the object later
      // packets update.
      get { return nonUserProc.DataObject; }
      set { nonUserProc.DataObject = value; }
    }

    public PrileVo.Frc.Dashboard.Model.IOData StandardData
    {
      get { return ioData; }
      set { ioData = value; }
    }

    public PrileVo.Frc.Dashboard.Model.StatusData StatusData
    {
      get { return statusData; }
      set { statusData = value; }
    }

    public override void Process(byte[] data)
    {
      try
      {
        Parse(data);
      }
      catch (Exception)
      {
        if (!TrapErrors)
          throw;
      }
    }

    protected override void TreeIdChanged(Guid id)
    {
      // Re-registers under OutputKey on every tree-ID change, overwriting any earlier entry.
      GraphOutputs[OutputKey] = this;
      base.TreeIdChanged(id);
    }
	}
}
