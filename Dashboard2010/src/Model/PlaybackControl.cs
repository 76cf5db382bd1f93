/*
 * Wraps a record player with commands and bindable flags for a playback UI. Speed drives play and
 * pause: 0.0 halts and 1.0 plays at normal rate. Every frame step or jump pauses first, so the
 * position stays where it was put. The Can flags raise PropertyChanged only when their value
 * actually changes.
 */
using System.ComponentModel;
using System.Windows;

using PrileVo.Frc.Dashboard.Clients.Playback.Core;

namespace Dashboard2010.Model
{
    public class PlaybackControl : INotifyPropertyChanged
    {
        #region INotify

        public event PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string property)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(property));
        }

        #endregion

        /// <summary>
        /// Visible by default; its setter raises a change on every assignment, even when the value
        /// is the same.
        /// </summary>
        private Visibility _ControlsVisability = Visibility.Visible;

        private CoreRecordPlayer player;

        private bool _CanAdvance;
        private bool _CanRewind;
        private bool _CanChangeSpeed;

        public PlaybackControl(CoreRecordPlayer player)
        {            
            // Goes through the Player property, which can be replaced later but raises no change
            // notification.
            Player = player;
        }

        public void Pause()
        {
            Player.PlaybackSpeed = 0.0;
        }
        public void Play()
        {
            Player.PlaybackSpeed = 1.0;
        }
        public void NextFrame()
        {
            // Pausing first keeps playback from running on after the single-frame step.
            Pause();
            Player.AdvanceFrames(1);
        }
        public void PreviousFrame()
        {
            Pause();
            Player.AdvanceFrames(-1);
        }
        public void FirstFrame()
        {
            Pause();
            Player.CurrentFrame = 0;
        }
        public void LastFrame()
        {
            Pause();
            // The last index is FrameCount - 1: with 120 frames the player lands on frame 119.
            Player.CurrentFrame = player.FrameCount - 1;
        }

        public Visibility ControlsVisability
        {
            get
            {
                return _ControlsVisability;
            }
            set
            {
                _ControlsVisability = value;
                RaisePropertyChanged("ControlsVisability");
            }
        }


        public bool CanAdvance
        {
            get { return _CanAdvance; }
            protected set
            {
                if (_CanAdvance == value) return;
                _CanAdvance = value;
                RaisePropertyChanged("CanAdvance");
            }
        }

        public bool CanRewind
        {
            get { return _CanRewind; }
            protected set
            {
                if (_CanRewind == value) return;
                _CanRewind = value;
                RaisePropertyChanged("CanRewind");
            }
        }

        public bool CanChangeSpeed
        {
            get { return _CanChangeSpeed; }
            set
            {
                if (_CanChangeSpeed == value) return;
                _CanChangeSpeed = value;
                RaisePropertyChanged("CanChangeSpeed");
            }
        }

        public CoreRecordPlayer Player
        {
            get { return player; }
            set { player = value; }
        }
    }
}
