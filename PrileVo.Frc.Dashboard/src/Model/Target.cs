/*
 * Represents one vision target, read from a 44-byte big-endian record in the byte-array
 * constructor. Each setter raises PropertyChanged only when the value differs, except Position,
 * which notifies on every set. The event starts with an empty handler, so setters can raise it
 * with no subscribers and no null check.
 */
using System.IO;
using System.Net.Sockets;
using System.ComponentModel;
using System.Windows;
using MiscUtil.Conversion;
using MiscUtil.IO;

namespace PrileVo.Frc.Dashboard.Model
{
  public class Target : INotifyPropertyChanged
  {
    public Target()
    {

    }

    public Target(byte[] data)
    {
      using( MemoryStream ms = new MemoryStream(data))
      {
        using(EndianBinaryReader reader = new EndianBinaryReader(new BigEndianBitConverter(), ms))
        {
          // Score is stored as a double but read as a 4-byte single, so it keeps only float
          // precision.
          Score = reader.ReadSingle();
          // C# evaluates arguments left to right, so the first float read is the constructor's
          // first argument.
          Position = new TargetPosition(reader.ReadSingle(), reader.ReadSingle());
          Rotation = reader.ReadDouble();
          MajorRadius = reader.ReadDouble();
          MinorRadius = reader.ReadDouble();
          RawScore = reader.ReadDouble();
        }
      }
    }

    private double _Score;
    public double Score
    {
      get { return _Score; }
      set
      {
        if (value != _Score)
        {
          _Score = value;
          PropertyChanged(this, new PropertyChangedEventArgs("Score"));
        }
      }
    }

    private TargetPosition _Position;
    public TargetPosition Position
    {
      get { return _Position; }
      set
      {
          _Position = value;
          PropertyChanged(this, new PropertyChangedEventArgs("Position"));
      }
    }

    private double _Rotation;
    public double Rotation
    {
      get { return _Rotation; }
      set
      {
        if (value != _Rotation)
        {
          _Rotation = value;
          PropertyChanged(this, new PropertyChangedEventArgs("Rotation"));
        }
      }
    }

    private double _MajorRadius;
    public double MajorRadius
    {
      get { return _MajorRadius; }
      set
      {
        if (value != _MajorRadius)
        {
          _MajorRadius = value;
          PropertyChanged(this, new PropertyChangedEventArgs("MajorRadius"));
        }
      }
    }

    private double _MinorRadius;
    public double MinorRadius
    {
      get { return _MinorRadius; }
      set
      {
        if (value != _MinorRadius)
        {
          _MinorRadius = value;
          PropertyChanged(this, new PropertyChangedEventArgs("MinorRadius"));
        }
      }
    }

    private double _RawScore;
    public double RawScore
    {
      get { return _RawScore; }
      set
      {
        if (value != _RawScore)
        {
          _RawScore = value;
          PropertyChanged(this, new PropertyChangedEventArgs("RawScore"));
        }
      }
    }

    public static int DataSize
    {
      // 4 + 4 + 4 + 4 × 8 = 44 bytes, matching the reads in the byte-array constructor.
      get { return 4 + 4 + 4 + 8 + 8 + 8 + 8; }
    }
    
    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged = (sender, e) => { };

    #endregion

  }
}
