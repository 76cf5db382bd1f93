/*
 * Asks for a replay file when loaded, passes its path to the graph as a parameter, runs the graph
 * and binds a PlaybackControl around the graph's core player output. ProcessingTree must be set
 * before Show, because Loaded reads it; closing the window stops the graph.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using PrileVo.Frc.Dashboard.Clients.Playback;
using PrileVo.Frc.Dashboard.Clients.Playback.Core;
using Dashboard2010.Model;

namespace Dashboard2010
{
    /// <summary>
    /// Interaction logic for PlayerWindow.xaml
    /// </summary>
    public partial class PlayerWindow : Window
    {        
        private PrileVo.Frc.Dashboard.ProcessingGraphs.ProcessingGraph _ProcessingTree;
        public PrileVo.Frc.Dashboard.ProcessingGraphs.ProcessingGraph ProcessingTree
        {
            get { return _ProcessingTree; }
            set { _ProcessingTree = value; }
        }        

        public PlayerWindow()
        {
            InitializeComponent();             
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            var dlg = new Microsoft.Win32.OpenFileDialog();
            // Only .frcreplay files are offered; RestoreDirectory puts the process's current
            // directory back to what it was once the dialog closes.
            dlg.Filter = "FRC Replay File|*.frcreplay";
            dlg.Multiselect = false;
            dlg.RestoreDirectory = true;
            dlg.InitialDirectory = @"C:\DashboardRecordings";
            var r = dlg.ShowDialog();
            // Cancelled: there is nothing to play, so the player closes without running the graph.
            if (r != true)
            {
                Close();
                return;
            }

            var filename = dlg.FileName;

            // The filename must be in GraphParameters before Run so the graph starts with it.
            ProcessingTree.GraphParameters[DashboardRecordPlayer.RecordingFilenameParam] = filename;

            ProcessingTree.Run();

            // Without the core player output, DataContext stays unset and the playback buttons
            // have no PlaybackControl to call.
            if (ProcessingTree.GraphOutputs.ContainsKey(DashboardRecordPlayer.CorePlayerOutput))
            {
                var core = (CoreRecordPlayer)ProcessingTree.GraphOutputs[DashboardRecordPlayer.CorePlayerOutput];

                var control = new PlaybackControl(core);
                DataContext = control;
            }            
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            ProcessingTree.Stop();
        }
    }
}
