/*
 * Replays a recorded dashboard file. It reads every fixed-size frame into memory, then a timer
 * advances CurrentFrame. Each step sends the frame to the dashboard processors and, for version 1
 * files, sends the matching JPEG to the camera processors. PlaybackSpeed sets both how many frames
 * a tick moves and the tick interval, and a speed at or below 0.001 stops the timer. At the end,
 * Loop decides between wrapping to frame 0 and stopping. System.Timers.Timer raises Elapsed on a
 * thread-pool thread, so processors receive data on that thread, not on the thread that set the
 * speed.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Diagnostics;
using PrileVo.Frc;
using System.Collections.Generic;
using System.Windows.Threading;
using System.Timers;
using PrileVo.Frc.Dashboard.Clients;

namespace PrileVo.Frc.Dashboard.Clients.Playback.Core
{
    public class CoreRecordPlayer : INotifyPropertyChanged
    {
        /// <summary>
        /// Loading happens through the DashboardFile setter, so the file is read during
        /// construction.
        /// </summary>
        public CoreRecordPlayer(string dashboardFile):this()
        {
            DashboardFile = dashboardFile;
        }
        private int version=0;
        private bool imagesEnabled=false;
        public CoreRecordPlayer()
        {
            dashboardTimer=new Timer(DEFAULT_INTERVAL);
            dashboardTimer.Elapsed+=new ElapsedEventHandler(TimerHandler);
            // _PlaybackSpeed already starts at 0, so this assignment returns early; the timer
            // stays off because a new System.Timers.Timer is not enabled until told.
            PlaybackSpeed=0;
        }
        private string dashboardFile;
        private Timer dashboardTimer;
        /// <summary>
        /// One entry per recorded frame, 1018 bytes each, except that a truncated last record may
        /// be shorter.
        /// </summary>
        private List<byte[]> dataFrames;
        /// <summary>
        /// Image id per frame, filled only for version 1 files; an id of 0 means the frame has no
        /// image.
        /// </summary>
        private List<long> frameImages;
        private string imageDirectory;
        
        /// <summary>
        /// Milliseconds per frame at speed 1; it is also the timer interval until a speed is set.
        /// </summary>
        const int DEFAULT_INTERVAL=17;
        private bool _Loop=true;

        public string DashboardFile
        {
            get
            {
                return dashboardFile;
            }
            set
            {
                if (dashboardFile == value)
                    return;
                
                dashboardFile=value;
                // A different path reloads every frame at once; assigning the same path does
                // nothing.
                LoadFrames(value);
            }
        }
        /// <summary>
        /// File layout: an optional int marker 1103 followed by an int version; version 1 then has
        /// a boolean images flag; then records repeat to the end of the file, each an 8-byte image
        /// id (version 1 only) followed by 1018 frame bytes. BinaryReader reads these numbers
        /// little-endian.
        /// </summary>
        public void LoadFrames(string fileName)
        {
            using(var stream=new FileStream(fileName, FileMode.Open, FileAccess.Read))
            using(var br=new BinaryReader(stream))
            {
                // The lists are replaced before the version is checked, so an unsupported version
                // throws and leaves empty frame lists behind.
                dataFrames=new List<byte[]>();
                frameImages=new List<long>();
                var marker=br.ReadInt32();
                if(marker==1103) {
                    version = br.ReadInt32();
                } else {
                    // Without the marker the file is treated as version 0 and reread from its
                    // start, so those first four bytes belong to frame data.
                    version=0;
                    br.BaseStream.Position=0;
                }
                switch(version) {
                case 0:
                    imagesEnabled=false;
                    break;
                case 1:
                    imagesEnabled=br.ReadBoolean();
                    // Images are looked up in an images folder beside the recording, joined with a
                    // backslash.
                    imageDirectory=string.Format("{0}\\images",new FileInfo(fileName).DirectoryName);
                    break;
                default:
                    throw new InvalidOperationException("File version not supported.");

                }
                // The do-while reads at least one record even when the header ends the file:
                // version 0 then gets one empty frame, and in version 1 ReadInt64 throws
                // EndOfStreamException.
                do
                {
                    switch(version) 
                    {
                        case 1:
                            frameImages.Add(br.ReadInt64());
                            break;
                        default:
                            break;
                    }
                    // ReadBytes returns fewer than 1018 bytes for a short last record instead of
                    // throwing.
                    dataFrames.Add(br.ReadBytes(1018));
                } while(stream.Position < stream.Length);
            }
            // FrameCount is computed from the list, so its change has to be announced by hand.
            RaisePropertyChanged("FrameCount");
        }
        private void TimerHandler(object sender, object e)
        {
            // Each tick jumps FramesPerTick frames at once, so the frames in between are never
            // sent.
            AdvanceFrames(FramesPerTick);
        }
        public void AdvanceFrames(int frames)
        {
            // Goes through the CurrentFrame setter, which handles the end of the recording and
            // sends the data.
            CurrentFrame+=frames;
        }
        
        
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        protected void RaisePropertyChanged(string property)
        {
            if(PropertyChanged!=null)
                PropertyChanged(this, new PropertyChangedEventArgs(property));
        }

        #endregion

        public bool Loop
        {
            get
            {
                return _Loop;
            }
            set
            {
                if (_Loop == value) return;

                _Loop = value;
                RaisePropertyChanged ("Loop");
            }
        }

        private double _PlaybackSpeed;
        private int _FramesPerTick=1;
        public double PlaybackSpeed
        {
            get
            {
                return _PlaybackSpeed;
            }
            set
            {
                if (_PlaybackSpeed == value) return;

                _PlaybackSpeed = value;
                if(_PlaybackSpeed <= 0.001)
                {
                    // Disabling only stops ticks; CurrentFrame keeps its value, so setting a speed
                    // again resumes from there.
                    dashboardTimer.Enabled=false;
                } else {
                    // Frames per tick is the speed divided by 0.25, truncated, and at least 1. The
                    // interval is scaled so the average rate stays at speed / 17 frames per
                    // millisecond. Speed 1 gives 4 frames every 68 ms, speed 2 gives 8 every 68 ms,
                    // speed 1.1 gives 4 every 61.8 ms or so, and speed 0.1 gives 1 every 170 ms.
                    FramesPerTick = Math.Max(1, (int)(_PlaybackSpeed / .25));
                    dashboardTimer.Enabled=true;
                    dashboardTimer.Interval=((DEFAULT_INTERVAL) * FramesPerTick) / _PlaybackSpeed;
                }
                RaisePropertyChanged("PlaybackSpeed");
            }
        }
        public int FramesPerTick
        {
            get
            {
                return _FramesPerTick;
            }
            set
            {
                if(_FramesPerTick==value) return;
                
                _FramesPerTick=value;
                RaisePropertyChanged("FramesPerTick");
            }
        }

        private int _CurrentFrame;
        public int CurrentFrame
        {
            get
            {
                return _CurrentFrame;
            }
            set
            {
                if (_CurrentFrame == value) return;
                
                // Past the end with Loop on, the setter calls itself with 0, which sends frame 0.
                // For example, with 100 frames, current frame 98 and 4 frames per tick, 102
                // becomes 0, not 2. With Loop off, the speed drops to 0 and the index stays on its
                // last frame.
                if(value>=FrameCount) {
                    if(Loop) {
                        CurrentFrame=0;
                    } else {
                        PlaybackSpeed=0;
                    }
                } else {
                    _CurrentFrame = value;
                    var data=this.dataFrames[CurrentFrame];
                    // A frame that fails FrcPacketUtils.VerifyFrcCrc is not sent to dashboard
                    // processors, but its image is still sent and the index still moves.
                    if(FrcPacketUtils.VerifyFrcCrc(data)) {
                        SendNewDashboardData(data);
                    }
                   
                    if(imagesEnabled){
                        long imageId=this.frameImages[CurrentFrame];
                        if(imageId!=0)
                        {
                            var imagePath=string.Format("{0}\\{1}.jpg", imageDirectory,imageId);
                            // The image file is read from disk at every step, named by its id; for
                            // example, id 42 reads 42.jpg in the images folder.
                            SendNewCameraData(File.ReadAllBytes(imagePath));
                        }
                    }
                    RaisePropertyChanged("CurrentFrame");

                }
            }
        }
        /// <summary>
        /// Needs a loaded file, because dataFrames stays null until LoadFrames runs.
        /// </summary>
        public int FrameCount {
            get {
                return dataFrames.Count;
            }
        }
        List<IRawCameraProcessor> _CameraProcessors=new List<IRawCameraProcessor>();
        public List<IRawCameraProcessor> CameraProcessors
        {
            get
            {
                return _CameraProcessors;
            }
            set
            {
                _CameraProcessors = value;
            }
        }

        List<IRawDashboardProcessor> _DashboardProcessors = new List<IRawDashboardProcessor>();
        public List<IRawDashboardProcessor> DashboardProcessors
        {
            get
            {
                return _DashboardProcessors;
            }
            set
            {
                _DashboardProcessors = value;
            }
        }
        private bool trapErrors;
        public bool TrapErrors
        {
            get
            {
                return trapErrors;
            }
            set
            {
                trapErrors = value;
            }
        }
        /// <summary>
        /// Processors are called in list order. With TrapErrors, a failing processor is logged and
        /// the rest still get the image; without it, the exception stops the loop.
        /// </summary>
        protected virtual void SendNewCameraData (byte[] data)
        {
            foreach (IRawCameraProcessor processor in CameraProcessors) {
                try {
                    processor.Process (data);
                } catch (Exception e) {
                    if (!TrapErrors) {
                        throw;
                    }
                    Debug.WriteLine (e.Message);
                }
            }
        }
        /// <summary>
        /// This is the same pattern as for camera data. These calls go straight to each processor's
        /// Process, and a processor that is not running drops the data in its own SendNewData.
        /// </summary>
        protected virtual void SendNewDashboardData(byte[] data)
        {
            foreach (IRawDashboardProcessor processor in DashboardProcessors) {
                try {
                    processor.Process (data);
                } catch (Exception e) {
                    if (!TrapErrors) {
                        throw;
                    }
                    Debug.WriteLine (e.Message);
                }
            }
        }
    }
}
