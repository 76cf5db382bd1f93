/*
 * View-model the dashboard window binds to. It hands the UI dispatcher to a processing graph,
 * starts the graph, and picks the dashboard data and camera processor out of the graph's outputs,
 * all inside the constructor and in that order. The properties are plain fields with no change
 * notification, so bindings see whatever the constructor left, because the window sets the
 * DataContext only afterwards.
 */
using System;
using System.IO.Ports;
using System.Windows;
using System.Windows.Threading;

using PrileVo.Frc.Dashboard.Clients;
using PrileVo.Frc.Dashboard.Clients.Playback;
using PrileVo.Frc.Dashboard.Clients.Playback.Core;
using PrileVo.Frc.Dashboard.ProcessingGraphs;

namespace Dashboard2010.Model
{
    class DashVM
    {
        private DashboardRecorder recorder;

        private Dispatcher _Dispatcher;
        private IRawDashboardProcessor _RawDashboardClient;
        private IRawCameraProcessor _RawCameraClient;
        private PrileVo.Frc.Dashboard.Camera.CameraProcessor _CameraProcessor;
        private DashboardData2010 _Dashboard;
        private ProcessingGraph _Graph; 

        private bool _IsPlaybackMode;
        private PlaybackControl _Playback;


        public Dispatcher Dispatcher
        {
            get { return _Dispatcher; }
            set { _Dispatcher = value; }
        }

        public IRawDashboardProcessor DashboardClient
        {
            get { return _RawDashboardClient; }
            set { _RawDashboardClient = value; }
        }

        public IRawCameraProcessor CameraClient
        {
            get { return _RawCameraClient; }
            set { _RawCameraClient = value; }
        }

        public PrileVo.Frc.Dashboard.Camera.CameraProcessor CameraProcessor
        {
            get { return _CameraProcessor; }
            set { _CameraProcessor = value; }
        }

        public DashboardData2010 Dashboard
        {
            get { return _Dashboard; }
            set { _Dashboard = value; }
        }

        public ProcessingGraph Graph
        {
            get { return _Graph; }
            set { _Graph = value; }
        }



        public bool IsPlaybackMode
        {
            get { return _IsPlaybackMode; }
            set { _IsPlaybackMode = value; }
        }


        public PlaybackControl Playback
        {
            get { return _Playback; }
            set { _Playback = value; }
        }


        public DashVM(ProcessingGraph graph, Dispatcher dispatcher)
        {         
            // Any exception, from a null graph to a failing Run, lands in the catch below;
            // properties assigned before it stay set and the rest stay null.
            try
            {
                Graph = graph;
                Dispatcher = dispatcher;

                // Both parameters are set before Run so they are present when the graph starts;
                // the same dispatcher goes under both keys.
                graph.GraphParameters[UIDashboardProxy.DispatcherKey] = dispatcher;
                graph.GraphParameters[UICameraProxy.DispatcherKey] = dispatcher;
                graph.Run();

                // If an output is missing after Run, its property stays null and bindings to it
                // show nothing.
                if (graph.GraphOutputs.ContainsKey(DashboardData2010.OutputKey))
                {
                    Dashboard = (DashboardData2010)graph.GraphOutputs[DashboardData2010.OutputKey];
                }

                if (graph.GraphOutputs.ContainsKey(PrileVo.Frc.Dashboard.Camera.CameraProcessor.OutputKey))
                {
                    CameraProcessor = (PrileVo.Frc.Dashboard.Camera.CameraProcessor)graph.GraphOutputs[PrileVo.Frc.Dashboard.Camera.CameraProcessor.OutputKey];
                }
            }
            catch (Exception ex)
            {
                // The window stays open with nothing to show, so the user is told why.
                MessageBox.Show(ex.Message, "Dashboard");
            }
        }

        /// <summary>
        /// Parses one dashboard data payload into Dashboard; a failure is only written to debug
        /// output, so one bad payload does not stop later ones from being parsed.
        /// </summary>
        private void NewDataHandler(object sender, NewDashboardDataEventArgs e)
        {
            try
            {
                Dashboard.Parse(e.DashboardData);

            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message);
            }
        }
    }
}
