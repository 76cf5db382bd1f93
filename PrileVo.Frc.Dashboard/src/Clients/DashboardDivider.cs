/*
 * Forwards every packet it receives unchanged to its downstream processors. Process never reads
 * the stored RateDivider.
 */
using System.Timers;
using System.Net.Sockets;

using PrileVo.Frc.Dashboard.Extensions;

namespace PrileVo.Frc.Dashboard.Clients
{
  public class DashboardDivider : DashboardProcessor
  {
    private double rateDivider;
    public override void Process(byte[] data)
    {
      SendNewData(data);
    }

    public double RateDivider
    {
			get { return rateDivider; }
      set { rateDivider = value; }
    }
    
  }
}
