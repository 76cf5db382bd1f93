/*
 * Forwards camera frames to downstream processors on a WPF dispatcher's thread. The dispatcher is
 * passed in or set directly, or else taken from GraphParameters when Run starts. Frames that
 * arrive while no dispatcher is known are dropped without being counted.
 */
using System;
using MiscUtil.Conversion;
using System.Windows.Threading;
using System.Drawing.Imaging;
using System.Net.Sockets;
using System.ComponentModel;

namespace PrileVo.Frc.Dashboard.Clients
{
	public class UICameraProxy : RawCameraProcessor, INotifyPropertyChanged
	{
		private IRawCameraProcessor camClient;
    private Dispatcher dispatcher;
    private int packetCount;
    public static string DispatcherKey = "PrileVo.Frc.Dashboard.Clients.UICameraProxy.DispatcherKey";
    
    public UICameraProxy() : base()
		{
			
		}

    public UICameraProxy(Dispatcher dispatcher) 
	    : base()
    {
	    Dispatcher = dispatcher;
    }

		public override void Process(byte[] data)
		{
      if (dispatcher != null)
      {
        // Invoke blocks the calling thread until SendNewData has finished on the dispatcher
        // thread. The Send priority runs the delegate ahead of other queued dispatcher work.
        Dispatcher.Invoke(DispatcherPriority.Send, (Action)(() => SendNewData(data)));
        packetCount++;
      }
		}

    public Dispatcher Dispatcher
    {
      get { return dispatcher; }
      set { dispatcher = value; }
    }

    public override void Run()
    {
      if (Dispatcher == null)
      {
        // A dispatcher set beforehand wins. The graph parameter is only a fallback and must hold a
        // Dispatcher, or the cast throws.
        if (GraphParameters.ContainsKey(DispatcherKey))
          Dispatcher = (Dispatcher)GraphParameters[DispatcherKey];
      }
      base.Run();
    }

    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;

    protected void RaisePropertyChanged(string property)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this,
          new PropertyChangedEventArgs(property));
      }
    }

    #endregion
  }
}
