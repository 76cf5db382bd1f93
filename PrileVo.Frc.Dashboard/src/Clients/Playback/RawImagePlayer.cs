/*
 * Plays back .jpg files from a fixed relative test-data folder as if they were camera frames. The
 * constructor collects the file names and starts a 50 ms timer straight away. Each tick reads the
 * next file whole and raises NewImageData with its raw bytes, looping back to the first file after
 * the last. CurrentImage and DrawingImage only store a value and raise PropertyChanged when
 * assigned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.Net.Sockets;
using System.ComponentModel;
using System.Threading;
using System.IO;
using System.Windows.Media;
using System.Windows;
using System.Windows.Media.Imaging;

namespace PrileVo.Frc.Dashboard.Clients.Playback
{
  public class RawImagePlayer : ICameraClient, INotifyPropertyChanged
  {
    System.Timers.Timer timer;
    List<string> images;
    int imageIndex = 0;

    public RawImagePlayer()
    {
      // This relative path is resolved against the process's current directory, not the assembly
      // location.
      string path = @"..\..\..\testdata\images\";

      images = new List<string>();

      string[] fileArray = Directory.GetFiles(path);
      foreach (string file in fileArray)
      {
        FileInfo info = new FileInfo(file);
        // The comparison is exact and case-sensitive, so ".JPG" and ".jpeg" files are skipped.
        if (info.Extension == ".jpg") images.Add(file);
      }

      // System.Timers.Timer raises Elapsed on thread-pool threads. Because the timer is enabled in
      // the constructor, ticks that fire before anyone subscribes still advance the index while
      // raising nothing.
      timer = new System.Timers.Timer(50);
      timer.Elapsed += TimerHandler;
      timer.Enabled = true;
    }

    void TimerHandler(object sender, System.Timers.ElapsedEventArgs e)
    {
      // Wraps to the first image. With no .jpg files, images[0] throws on every tick. Ticks that
      // overlap take their turn, so each reads and moves the index alone.
      lock (images)
      {
        if (imageIndex >= images.Count)
          imageIndex = 0;

        ParseImage(images[imageIndex]);
        imageIndex++;
      }
    }

    private void ParseImage(string filename)
    {
      byte[] buffer = File.ReadAllBytes(filename);

      // The file bytes are passed on undecoded, so subscribers receive JPEG data exactly as stored
      // on disk.
      RaiseNewImageData(buffer);
    }
    
    private BitmapImage _CurrentImage = null;
    public BitmapImage CurrentImage
    {
      get { return _CurrentImage; }
      set
      {
        _CurrentImage = value;
        RaisePropertyChanged("CurrentImage");
      }
    }

    private System.Drawing.Image _DrawingImage = null;
    public System.Drawing.Image DrawingImage
    {
      get { return _DrawingImage; }
      set
      {
        _DrawingImage = value;
        RaisePropertyChanged("DrawingImage");
      }
    }
    #region ICameraClient Members

    #region NewImageData

    public event EventHandler<NewImageDataEventArgs> NewImageData;

    protected void RaiseNewImageData(byte[] data)
    {
      if (NewImageData != null)
      {
        NewImageData(this, new NewImageDataEventArgs(data));
      }
    }

    #endregion

    #region INotifyPropertyChanged

    public event PropertyChangedEventHandler PropertyChanged;

    protected void RaisePropertyChanged(string property)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(property));
      }
    }

    #endregion
    
    #endregion

    public int ImageCount
    {
      get;
      set;
    }
  }
}
