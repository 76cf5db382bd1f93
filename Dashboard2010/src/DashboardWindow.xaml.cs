/*
 * A window that, once loaded, wraps its graph in a DashVM, which runs the graph, and makes that
 * view-model the DataContext. On close it stops the same graph through the view-model.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using PrileVo.Frc.Dashboard.Clients;
using PrileVo.Frc.Dashboard.Clients.Playback;
using PrileVo.Frc.Dashboard.ProcessingGraphs;

namespace Dashboard2010
{
    /// <summary>
    /// Interaction logic for DashboardWindow.xaml
    /// </summary>
    public partial class DashboardWindow : Window
    {
        private Model.DashVM dashboard;

        public ProcessingGraph Graph
        {
            get;
            private set;
        }

        public DashboardWindow()
        {
            InitializeComponent();
        }

        public DashboardWindow(ProcessingGraph graph)
        {
            // Graph is assigned before InitializeComponent; the parameterless constructor leaves
            // it null, and DashVM then receives a null graph.
            Graph = graph;
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            dashboard = new Dashboard2010.Model.DashVM(Graph, this.Dispatcher);            
            this.DataContext = dashboard;
        }
        private void Window_Closed(object sender, EventArgs e)
        {
            dashboard.Graph.Stop(); 
        }
    }
}
