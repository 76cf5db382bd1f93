using PrileVo.Frc.Dashboard.Extensions;

using MiscUtil.IO;
using MiscUtil.Conversion;

namespace PrileVo.Frc.Dashboard.Model
{
  public class SelonoidModuleData
  {
    private byte outputs;

    public SelonoidModuleData()
    {

    }

    /// <summary>
    /// One byte of solenoid output state, filled from the I/O packet.
    /// </summary>
    public byte Outputs
    {
      get { return outputs; }
      set { outputs = value; }
    }
  }
}
