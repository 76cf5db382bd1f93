/*
 * A change-notifying model of digital sidecar outputs: ten Pwm values, forward and reverse relay
 * bytes, and DIO direction and state words. The scalar setters raise PropertyChanged only when the
 * value differs; the Pwms setter raises it on every assignment.
 */
using System.ComponentModel;

namespace PrileVo.Frc.Dashboard.Model
{
    public class DigitalSidecarData:INotifyPropertyChanged
    {
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        protected void RaisePropertyChanged (string property)
        {
            if (PropertyChanged != null)
                PropertyChanged (this, new PropertyChangedEventArgs (property));
        }
        
        public DigitalSidecarData ()
        {
            // Every one of the ten slots starts with Value 50. The array itself is allocated by
            // the field initializer, which runs before this constructor body.
            for (int i = 0; i < 10; ++i) {
                pwms [i] = new Pwm () {Value=50};
            }
        }
        private Pwm[] pwms = new Pwm[10];
        public Pwm[] Pwms
        {
            get
            {
                return pwms;
            }
            set
            {
                // Replacing the array raises a notification, but changing an element inside it
                // does not.
                pwms = value;
                RaisePropertyChanged ("Pwms");
            }
        }
        private short dioDirection;
        public short DioDirection
        {
            get
            {
                return dioDirection;
            }
            set
            {
                // Skipping equal values means that repeated packets with the same state raise no
                // notifications; the relay and DioState setters follow the same rule.
                if (dioDirection == value) return;

                dioDirection = value;
                RaisePropertyChanged ("DioDirection");
            }
        }
        private byte relaysForward;
        public byte RelaysForward
        {
            get
            {
                return relaysForward;
            }
            set
            {
                if (relaysForward == value) return;

                relaysForward = value;
                RaisePropertyChanged ("RelaysForward");
            }
        }
        private byte relaysReverse;
        public byte RelaysReverse
        {
            get
            {
                return relaysReverse;
            }
            set
            {
                if (relaysReverse == value) return;

                relaysReverse = value;
                RaisePropertyChanged ("RelaysReverse");
            }
        }
        private short dioState;
        public short DioState
        {
            get
            {
                return dioState;
            }
            set
            {
                if (dioState == value) return;

                dioState = value;
                RaisePropertyChanged ("DioState");
            }
        }
    }
}
