namespace Dashboard2010
{
  using System.Windows;
  using System.Windows.Controls;
  using PrileVo.Frc.Dashboard.Clients;
  using PrileVo.Frc.Dashboard.Clients.Playback;
  using PrileVo.Frc.Dashboard.Clients.Raw;
  using PrileVo.Frc.Dashboard.ProcessingGraphs;
  using DashVM=Dashboard2010.Model.DashVM;


  /// <summary>
  /// Interaction logic for Window1.xaml
  /// </summary>
  public partial class Window1 : Window
  {
    private DashVM dashboard;

    public Window1()
    {
      InitializeComponent();
    }


    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
      // The switch value is a constant 0, so only the default branch runs; the playback branch
      // under case 1 is compiled but never reached.
      switch (0)    
      {
      case 1:       // Enable the "File>Open dialog and the playback dashboard here.
        var dlg=new Microsoft.Win32.OpenFileDialog();
        dlg.Filter="FRC Replay File|*.frcreplay";
        dlg.Multiselect=false;
        dlg.InitialDirectory=@"..\..\..\testdata\";
        dlg.ShowDialog();
        string session=dlg.FileName;

        // Create a playback engine to feed the "client" that we pass to the GUI.
        var player=new DashboardRecordPlayer { RecordingFilename=session };

        // The proxy moves the player's packets onto this window's Dispatcher, to the dashboard behind it.
        var device=new UIDashboardProxy(Dispatcher) { DownstreamProcessors={ new DashboardData2010() } };
        player.DownstreamProcessors.Add(device);
        
        // Plumb it all together to the dashboard. The graph runs a camera tree too: an empty proxy here.
        dashboard=new DashVM(new ProcessingGraph { DashboardClient=player, CameraClient=new UICameraProxy() }, Dispatcher);

        // Create a data switch to connect the playback engine to the UI, since the UI only speaks to dashboard clients.
        var control=new Dashboard2010.Model.PlaybackControl(RecordPlayerManager.GetPlayer(player.GraphID));
        dashboard.Playback=control;
        break;

      default:        // Default to the live dashboard client.
        // The live client listens on port 1103 and raises updates on this window's Dispatcher.
        var live=new DashboardClient { IncommingPort=1103 };
        live.DownstreamProcessors.Add(new UIDashboardProxy(Dispatcher) { DownstreamProcessors={ new DashboardData2010() } });
        dashboard=new DashVM(new ProcessingGraph { DashboardClient=live, CameraClient=new UICameraProxy() }, Dispatcher);
        break;
      }


      // Set DataContext after the switch so the bindings see whichever view model was built.
      this.DataContext=dashboard;
    }
  }
}
