/*
 * A change-notifying model of status decoded from a big-endian packet. Update reads an optional
 * header string, four doubles, a counted list of fixed-size Target records and an int time. Each
 * value is written through its property, so only values that change raise PropertyChanged.
 * IsAtPressure, KickerStatus and the ball sensors are not touched by Update and change only when
 * set from outside.
 */
using System;
using System.Linq;
using System.ComponentModel;
using MiscUtil.Conversion;
using MiscUtil.IO;
using System.Collections.ObjectModel;
using PrileVo.Frc.Dashboard.Extensions;
namespace PrileVo.Frc.Dashboard.Model
{
    public class StatusData:INotifyPropertyChanged
    {

        public StatusData ()
        {
            // Targets starts as an empty collection that Update clears and refills in place.
            // Bindings therefore see item changes through ObservableCollection events, not through
            // a Targets property change.
            Targets = new ObservableCollection<Target> ();
        }

        /// <summary>
        /// Populates this instance from the computer data.
        /// </summary>
        /// <param name='data'>
        /// Data.
        /// </param>

        public void Update (byte[] data)
        {

            // MiscUtil's EndianBinaryReader with BigEndianBitConverter reads each number most
            // significant byte first; disposing the reader also closes the MemoryStream.
            using (var br = new EndianBinaryReader (new BigEndianBitConverter (), new System.IO.MemoryStream (data))) {
                String header = br.ReadFrcString();
                // An empty header rewinds to position 0, so the packet is read as having no
                // header; a non-empty header is skipped and its text is not used.
                if(string.IsNullOrEmpty(header)) {
                    br.BaseStream.Position=0;
                }
                // The order is fixed: JoystickX, CurrentHeading, AngularRate, TargetX, each an
                // 8-byte double, 32 bytes in all.
                JoystickX = br.ReadDouble ();
                CurrentHeading = br.ReadDouble ();
                AngularRate = br.ReadDouble ();
                TargetX = br.ReadDouble ();
                // Values are stored as they are read, so a packet that ends early throws partway,
                // with the earlier properties already updated and Targets partly filled.
                Targets.Clear();
                // The count comes from the packet itself, and each target takes Target.DataSize
                // bytes; a count of 2 consumes 4 plus twice DataSize bytes before Time. A count of
                // zero or less adds no targets.
                int count = br.ReadInt32();
                for(int i = 0; i<count; ++i)
                    Targets.Add(new Target(br.ReadBytes(Target.DataSize)));
                // Time is the last value read; any bytes after it are ignored.
                Time = br.ReadInt32();
            }
        }

        private double _JoystickX;

        public double JoystickX
        {
            get
            {
                return _JoystickX;
            }
            set
            {
                // The == comparison never matches NaN, so a NaN value is always stored and always
                // raises a notification.
                if (_JoystickX == value) return;
                _JoystickX = value;
                if (PropertyChanged != null) {
                    PropertyChanged (this, new PropertyChangedEventArgs ("JoystickX"));
                }
            }
        }

        private double _AngularRate;

        public double AngularRate
        {
            get
            {
                return _AngularRate;
            }
            set
            {
                if (_AngularRate == value) return;
                _AngularRate = value;
                if (PropertyChanged != null) {
                    PropertyChanged (this, new PropertyChangedEventArgs ("AngularRate"));
                }
            }
        }

        private double _TargetX;

        public double TargetX
        {
            get
            {
                return _TargetX;
            }
            set
            {
                if (_TargetX == value) return;
                _TargetX = value;
                if (PropertyChanged != null) {
                    PropertyChanged (this, new PropertyChangedEventArgs ("TargetX"));
                }
            }
        }
        
        private double _CurrentHeading;
        public double CurrentHeading 
        { 
            get 
            { 
                return _CurrentHeading; 
            } 
            set 
            { 
                // The != check behaves the same way: NaN always counts as a change.
                if (_CurrentHeading != value) 
                { 
                    _CurrentHeading = value; 
                    if (PropertyChanged != null) 
                    { 
                        PropertyChanged (this, new PropertyChangedEventArgs ("CurrentHeading")); 
                    } 
                } 
            } 
        }
        private bool _IsAtPressure; 
        public bool IsAtPressure
        {
            get 
            { 
                return _IsAtPressure; 
            } 
            set 
            { 
                if (_IsAtPressure != value) 
                { 
                    _IsAtPressure = value; 
                    if (PropertyChanged != null) 
                    { 
                        PropertyChanged (this, new PropertyChangedEventArgs ("IsAtPressure")); 
                    } 
                } 
            } 
        }
        private int _KickerStatus; 
        public int KickerStatus
        { 
            get 
            { 
                return _KickerStatus; 
            } 
            set 
            { 
                if (_KickerStatus != value) 
                { 
                    _KickerStatus = value; 
                    if (PropertyChanged != null) 
                    { 
                        PropertyChanged (this, new PropertyChangedEventArgs ("KickerStatus")); 
                    } 
                } 
            } 
        }
        private bool _LeftBallSensor; 
        public bool LeftBallSensor 
        { 
            get 
            { 
                return _LeftBallSensor; 
            } 
            set 
            { 
                if (_LeftBallSensor != value) 
                { 
                    _LeftBallSensor = value; 
                    if (PropertyChanged != null) 
                    { 
                        PropertyChanged (this, new PropertyChangedEventArgs ("LeftBallSensor")); 
                    } 
                } 
            } 
        }
        private bool _RightBallSensor; 
        public bool RightBallSensor
        { 
            get 
            { 
                return _RightBallSensor; 
            } 
            set 
            { 
                if (_RightBallSensor != value) 
                { 
                    _RightBallSensor = value; 
                    if (PropertyChanged != null) 
                    { 
                        PropertyChanged (this, new PropertyChangedEventArgs ("RightBallSensor")); 
                    } 
                } 
            } 
        }
        private ObservableCollection<Target> _Targets; 
        public ObservableCollection<Target> Targets 
        { 
            get 
            { 
                return _Targets; 
            } 
            set 
            { 
                // The comparison is by reference, so assigning a different collection with the
                // same items still raises a notification.
                if (_Targets != value) 
                { 
                    _Targets = value; 
                    if (PropertyChanged != null) 
                    { 
                        PropertyChanged (this, new PropertyChangedEventArgs ("Targets")); 
                    } 
                } 
            } 
        }
        private int _Time; 
        public int Time 
        { 
            get 
            { 
                return _Time; 
            } 
            set 
            { 
                if (_Time != value) 
                { 
                    _Time = value; 
                    if (PropertyChanged != null) 
                    { 
                        PropertyChanged (this, new PropertyChangedEventArgs ("Time")); 
                    } 
                } 
            } 
        }
        #region INotifyPropertyChanged Members

        /// <summary>
        /// The empty delegate keeps the event from being null in this class, so the null checks in
        /// the setters always pass.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate {
        };

        #endregion
    }
}
