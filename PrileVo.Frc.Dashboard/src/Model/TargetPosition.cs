/*
 * A mutable value type holding float X and Y, copied whenever it is assigned.
 */
namespace PrileVo.Frc.Dashboard.Model
{
    public struct TargetPosition
    {
        public TargetPosition(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X;
        public float Y;
    }
}
