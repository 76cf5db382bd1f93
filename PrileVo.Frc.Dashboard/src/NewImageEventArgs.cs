/*
 * Carries one image in two forms, a WPF BitmapImage and a System.Drawing Image, so handlers can
 * use whichever suits them; neither form is derived from the other here.
 */
using System;
using System.Windows.Media.Imaging;
using System.Drawing;

namespace PrileVo.Frc.Dashboard
{
    public class NewImageEventArgs : EventArgs
    {
        /// <summary>
        /// Leaves both images null until the properties are set.
        /// </summary>
        public NewImageEventArgs()
        {
        }
        public NewImageEventArgs(BitmapImage image, Image drawingImage)
        {
            _image = image;
            _drawingImage = drawingImage;
        }
        private BitmapImage _image;
        private Image _drawingImage;

        public Image DrawingImage
        {
            get { return _drawingImage; }
            set { _drawingImage = value; }
        }

        public BitmapImage Image
        {
            get { return _image; }
            set { _image = value; }
        }
    }
}
