/*
 * Accepts TCP viewers on a background thread and sends every camera frame passed to Process to
 * each connected viewer. Each frame goes out with an 8-byte header: a fixed 4-byte marker, then
 * the frame length as a big-endian Int32. Run starts the listener before the base Run, and Stop
 * closes the viewers and ends the listener loop before the base Stop. The clients list is shared:
 * the listener thread adds to it, and Process reads it and removes viewers whose Send fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using MiscUtil.Conversion;

namespace PrileVo.Frc.Dashboard.Camera
{
  /// <summary>
  /// Pairs one accepted viewer socket with its slot in the forwarder's client list.
  /// </summary>
  public class CameraClientInfo
  {
    public CameraClientInfo()
    {

    }

    public CameraClientInfo(Socket connection)
    {
      Connection = connection;
    }

    private Socket connection;
    public Socket Connection
    {
      get { return connection; }
      set { connection = value; }
    }
  }

  public class CameraForwarder : RawCameraProcessor
  {
    private List<CameraClientInfo> clients;
    private Thread listenerThread;
    /// <summary>
    /// Default TCP port. ListenerTask reads ListenerPort once, when the thread starts, so a change
    /// takes effect only on the next StartListening.
    /// </summary>
    private int listenerPort = 1180;
    /// <summary>
    /// ListenerTask polls this flag every 10 ms. Once it is false, the loop ends and the
    /// TcpListener is stopped.
    /// </summary>
    private bool listening = false;

    public CameraForwarder()
      : base()
    {
      clients = new List<CameraClientInfo>();
    }

    public void StartListening()
    {
      listening = true;
      listenerThread = new Thread(ListenerTask);
      listenerThread.Name = "CameraListener";
      listenerThread.IsBackground = true;
      listenerThread.Start();
    }

    /// <summary>
    /// Closes every viewer's connection too; viewers connect again once listening starts again.
    /// </summary>
    private void StopListening()
    {
      listening = false;
      foreach (CameraClientInfo i in clients.ToArray())
        i.Connection.Close();
      clients.Clear();
    }

    private void ListenerTask()
    {
      TcpListener listener = new TcpListener(IPAddress.Any, ListenerPort);
      listener.Start();
      while (listening)
      {
        // Checking Pending first means AcceptSocket never blocks, so the loop keeps seeing the
        // listening flag.
        if (listener.Pending())
        {
          try
          {
            Socket con = listener.AcceptSocket();
            con.SendBufferSize = 65536;
            clients.Add(new CameraClientInfo(con));
          }
          catch (Exception)
          {
            throw;
          }
        }
        Thread.Sleep(10);
      }
      listener.Stop();
    }

    public int ListenerPort
    {
      get { return listenerPort; }
      set { listenerPort = value; }
    }

    public override void Process(byte[] data)
    {

      // A copy, since the listener thread adds viewers and a failed Send removes one.
      foreach (CameraClientInfo i in clients.ToArray())
      {
        BigEndianBitConverter bebc = new BigEndianBitConverter();

        // For a 1000-byte frame, outData is 1008 bytes: 01 00 00 00, then 00 00 03 E8 (1000 in
        // big-endian), then the frame bytes.
        byte[] outData = new byte[data.Length + 8];
        byte[] marker = { 1, 0, 0, 0 };
        marker.CopyTo(outData, 0);
        bebc.GetBytes(data.Length).CopyTo(outData, 4);
        data.CopyTo(outData, 8);

        // A viewer that has gone away makes Send throw: it is dropped, and the viewers after it
        // still get this frame.
        try
        {
          i.Connection.Send(outData);
        }
        catch (SocketException)
        {
          i.Connection.Close();
          clients.Remove(i);
        }
      }
    }

    public override void Run()
    {
      StartListening();
      base.Run();
    }

    public override void Stop()
    {
      StopListening();
      base.Stop();
    }
  }
}
