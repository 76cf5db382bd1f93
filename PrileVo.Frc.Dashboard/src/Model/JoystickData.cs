/*
 * Empty model type: it declares no fields, and its constructor does nothing.
 */
namespace PrileVo.Frc.Dashboard.Model
{
  public class JoystickData
  {
    public JoystickData()
    {

    }
  }
}
