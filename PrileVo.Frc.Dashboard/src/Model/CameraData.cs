/*
 * Defines a CameraData type with no members besides its constructor.
 */
namespace PrileVo.Frc.Dashboard.Model
{
    public class CameraData
    {
        public CameraData ()
        {
        }
    }
}
