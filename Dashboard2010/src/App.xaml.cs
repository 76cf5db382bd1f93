/*
 * Chooses a startup mode and opens the windows for it, each fed one processing graph from a shared
 * collection read from a XAML file. Startup settles the mode and then calls one or two Run
 * methods. Each of these asks LoadGraphCollection for the collection, which reads the file the
 * first time and returns the same instance afterwards, so the player and dashboard windows in
 * Player mode share one collection. Each mode takes a fixed position in it: 0 for the dashboard, 1
 * for the player, 2 for the proxy.
 */
using System.IO;
using System.Windows;
using Dashboard2010;
using PrileVo.Frc.Dashboard.ProcessingGraphs;
using System.Windows.Markup;
using Dashboard2010.Properties;

namespace Dashboard2010
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Cached result of LoadGraphCollection; null until the first successful load, then kept
        /// for the life of the process.
        /// </summary>
        private static ProcessingGraphCollection GraphCollection = null;
        /// <summary>
        /// Relative path, so File.Open resolves it against the process's current directory, not the
        /// executable's folder.
        /// </summary>
        const string GraphCollectionFilename = @"..\..\..\ForwardingGraph.xaml";

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // The stored setting is cast straight to StartupMode, and the next line then replaces
            // it with Player.
            StartupMode mode = (StartupMode)Settings.Default.DefaultStartupMode;

            // Temp Force
            mode = StartupMode.Player;

            // Only the first argument is checked, and it must match exactly, case included; any
            // other text leaves the mode as set above, which is Player.
            if (e.Args.Length > 0)
            {
                string arg = e.Args[0];
                switch (arg)
                {
                    case "/proxy":
                        mode = StartupMode.Proxy;
                        break;
                    case "/player":
                        mode = StartupMode.Player;
                        break;
                    case "/dashboard":
                        mode = StartupMode.Dashboard;
                        break;
                }
            }

            switch (mode)
            {
                case StartupMode.Dashboard:
                    RunDashboard(e.Args);
                    break;
                case StartupMode.Player:
                    // Player mode opens two windows: the player on graph 1 first, then the
                    // dashboard on graph 0.
                    RunPlayer(e.Args);
                    RunDashboard(e.Args);
                    break;
                case StartupMode.Proxy:
                    RunProxy(e.Args);
                    break;
            }
        }

        private void RunProxy(string[] args)
        {
            ProcessingGraphCollection graphs = LoadGraphCollection();
            // Proxy mode uses the third graph in the collection.
            ProcessingGraph graph = graphs[2];
           
            ForwarderWindows window = new ForwarderWindows();
            window.ProcessingTree = graph;
            window.Show();
        }

        private static ProcessingGraphCollection LoadGraphCollection()
        {
            // The field is assigned only after the file opens and parses, so if either step throws
            // it stays null and the next call tries again.
            if (GraphCollection == null)
                using (FileStream stream = File.Open(GraphCollectionFilename, FileMode.Open))
                    GraphCollection = (ProcessingGraphCollection)XamlReader.Load(stream);

            return GraphCollection;
        }

        private void RunPlayer(string[] args)
        {
            ProcessingGraphCollection graphs = LoadGraphCollection();
            ProcessingGraph graph = graphs[1];

            PlayerWindow window = new PlayerWindow();
            window.ProcessingTree = graph;
            window.Show();
        }

        private void RunDashboard(string[] args)
        {
            ProcessingGraphCollection graphs = LoadGraphCollection();
            ProcessingGraph graph = graphs[0];

            DashboardWindow window = new DashboardWindow(graph);
            window.Show();
        }
    }
}
