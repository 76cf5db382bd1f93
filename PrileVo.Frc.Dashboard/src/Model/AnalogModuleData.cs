/*
 * Holds analog input readings as a float array of eight entries by default, which can be replaced
 * as a whole.
 */
namespace PrileVo.Frc.Dashboard.Model
{
    public class AnalogModuleData
    {
        public AnalogModuleData ()
        {
        }


        private float[] inputs=new float[8];
        public float[] Inputs {
            get { return inputs; }
            set { inputs = value; }
        }
    }
}
