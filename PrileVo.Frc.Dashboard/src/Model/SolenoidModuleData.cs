/*
 * Plain holder for one solenoid module's output byte, filled by IOData.Update.
 */
using PrileVo.Frc.Dashboard.Extensions;

using MiscUtil.IO;
using MiscUtil.Conversion;

namespace PrileVo.Frc.Dashboard.Model
{
  public class SolenoidModuleData
  {
    private byte outputs;

    public SolenoidModuleData()
    {

    }

    public byte Outputs
    {
      get { return outputs; }
      set { outputs = value; }
    }
  }
}
