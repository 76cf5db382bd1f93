using System;
using System.Windows;
using System.Windows.Controls;

using PrileVo.Frc.Dashboard.Clients;

namespace Dashboard2010
{
    /// <summary>
    /// Interaction logic for ForwarderWindows.xaml
    /// </summary>
    public partial class ForwarderWindows : Window
    {
        private PrileVo.Frc.Dashboard.ProcessingGraphs.ProcessingGraph _ProcessingTree;
        /// <summary>
        /// Graph to show, run and stop. Set it before Show, because Loaded binds it as the DataContext
        /// and runs it.
        /// </summary>
        public PrileVo.Frc.Dashboard.ProcessingGraphs.ProcessingGraph ProcessingTree
        {
            get { return _ProcessingTree; }
            set { _ProcessingTree = value; }
        }

        public ForwarderWindows()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            DataContext = this.ProcessingTree;
            ProcessingTree.Run();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Stops the graph when the window closes, so its processing does not outlive the
            // window.
            ProcessingTree.Stop();
        }
    }
}
