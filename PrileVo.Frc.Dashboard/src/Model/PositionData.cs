using System.Security.Cryptography;
using PrileVo.Frc.Dashboard.Extensions;

namespace PrileVo.Frc.Dashboard.Model
{
    /// <summary>
    /// Declares nothing beyond a default constructor.
    /// </summary>
    public class PositionData
    {
        public PositionData ()
        {
        }
    }
}
