/*
 * A user control with one extra dependency property, Angle, which defaults to 0.0. The static
 * coerce and change callbacks registered with it cast the sender to Compass and pass on to virtual
 * instance methods, so a subclass can clamp angles or react to them by overriding those methods.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dashboard2010.DashboardControls
{
    /// <summary>
    /// Interaction logic for Compass.xaml
    /// </summary>
    public partial class Compass : UserControl
    {
        public static readonly DependencyProperty AngleProperty =
            DependencyProperty.Register("Angle", typeof(double), typeof(Compass),
                new UIPropertyMetadata(0.0, AnglePropertyChanged, OnCoerceAngle));

        private static object OnCoerceAngle(DependencyObject o, object value)
        {
            Compass ctl = o as Compass;
            if (ctl != null)
                return ctl.OnCoerceAngle((double)value);
            else
                return value;
        }

        private static void AnglePropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            Compass ctl = o as Compass;
            if (ctl != null)
                ctl.OnAngleChanged((double)e.OldValue, (double)e.NewValue);
        }

        /// <summary>
        /// The base version accepts any double unchanged; WPF calls it before each value is stored.
        /// </summary>
        protected virtual double OnCoerceAngle(double value)
        {
            return value;
        }

        /// <summary>
        /// Called with the old and new values after a coerced change; the base version does
        /// nothing.
        /// </summary>
        protected virtual void OnAngleChanged(double oldValue, double newValue)
        {
            
        }

        public double Angle
        {
            get
            {
                return (double)GetValue(AngleProperty);
            }
            set
            {
                SetValue(AngleProperty, value);
            }
        }
        
        public Compass()
        {
            InitializeComponent();
        }
    }
}
