using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Media.Imaging;

namespace PrileVo.Frc.Dashboard.Camera
{
    /// <summary>
    /// End of the dashboard's camera chain, after UICameraProxy, so it runs on the window's thread.
    /// Decodes each JPEG into CurrentImage for display, then passes the bytes on. Publishes itself
    /// in the graph outputs under OutputKey.
    /// </summary>
    public class CameraProcessor : RawCameraProcessor, INotifyPropertyChanged
    {
        public static string OutputKey = "PrileVo.Frc.Dashboard.Camera.CameraProcessor.Output";

        private BitmapImage _CurrentImage = null;
        public BitmapImage CurrentImage
        {
            get { return _CurrentImage; }
            set
            {
                _CurrentImage = value;
                RaisePropertyChanged ("CurrentImage");
            }
        }

        public override void Process (byte[] data)
        {
            BitmapImage image = new BitmapImage ();
            image.BeginInit ();
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.StreamSource = new MemoryStream (data);
            image.EndInit ();
            CurrentImage = image;
            SendNewData (data);
        }

        protected override void TreeIdChanged (Guid id)
        {
            GraphOutputs [OutputKey] = this;
            base.TreeIdChanged (id);
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged (string property)
        {
            if (PropertyChanged != null)
                PropertyChanged (this, new PropertyChangedEventArgs (property));
        }

        #endregion
    }
}
