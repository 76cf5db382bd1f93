/*
 * A user control of playback buttons that forwards each click to the PlaybackControl held in its
 * dependency property of the same name. The property's static coerce and change callbacks pass on
 * to virtual instance methods, which by default keep the value and do nothing. The click handlers
 * read the property at click time, so it can be set or rebound at any point before a button is
 * used.
 */
using System.Windows;
using System.Windows.Controls;

using Dashboard2010.Model;
using PrileVo.Frc.Dashboard.Clients.Playback;

namespace Dashboard2010.DashboardControls
{
    /// <summary>
    /// Interaction logic for PlaybackControls.xaml
    /// </summary>
    public partial class PlaybackControls : UserControl
    {
        public static readonly DependencyProperty PlaybackControlProperty =
            DependencyProperty.Register("PlaybackControl", typeof(PlaybackControl), typeof(PlaybackControls),
                new UIPropertyMetadata(null, PlaybackControlPropertyChanged, CoercePlaybackControl));

        private static object CoercePlaybackControl(DependencyObject o, object value)
        {
            PlaybackControls ctl = o as PlaybackControls;
            if (ctl != null)
                return ctl.OnCoercePlaybackControl((PlaybackControl)value);
            else
                return value;
        }

        private static void PlaybackControlPropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            PlaybackControls ctl = o as PlaybackControls;
            if (ctl != null)
                ctl.OnPlaybackControlChanged((PlaybackControl)e.OldValue, (PlaybackControl)e.NewValue);
        }

        protected virtual PlaybackControl OnCoercePlaybackControl(PlaybackControl value)
        {
            return value;
        }

        protected virtual void OnPlaybackControlChanged(PlaybackControl oldValue, PlaybackControl newValue)
        {
            
        }

        public PlaybackControl PlaybackControl
        {
            get
            {
                return (PlaybackControl)GetValue(PlaybackControlProperty);
            }
            set
            {
                SetValue(PlaybackControlProperty, value);
            }
        }

        public PlaybackControls()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each handler reads PlaybackControl when clicked, so the property must hold an instance
        /// by then; with null the call throws NullReferenceException.
        /// </summary>
        private void PauseButton_Click(object sender, RoutedEventArgs e)
        {
            PlaybackControl.Pause();
        }
        private void PlayButton_Click(object sender, RoutedEventArgs e)
        {
            PlaybackControl.Play();
        }
        private void BackButton_Click(object sender, RoutedEventArgs e)
        {
            // Back and Next each move one frame and leave playback paused, because the model
            // pauses before stepping.
            PlaybackControl.PreviousFrame();
        }
        private void NextButton_Click(object sender, RoutedEventArgs e)
        {
            PlaybackControl.NextFrame();
        }

        /// <summary>
        /// First and Last jump to the ends of the recording, also leaving playback paused.
        /// </summary>
        private void FirstButton_Click(object sender, RoutedEventArgs e)
        {
            PlaybackControl.FirstFrame();
        }

        private void LastButton_Click(object sender, RoutedEventArgs e)
        {
            PlaybackControl.LastFrame();
        }
    }

}
