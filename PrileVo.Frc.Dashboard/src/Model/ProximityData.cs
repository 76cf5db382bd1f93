/*
 * Empty model type: it declares no fields, and its constructor does nothing.
 */
using PrileVo.Frc.Dashboard.Extensions;
using MiscUtil.Conversion;

namespace PrileVo.Frc.Dashboard.Model
{
  public class ProximityData
  {
    public ProximityData()
    {

    }
  }
}
