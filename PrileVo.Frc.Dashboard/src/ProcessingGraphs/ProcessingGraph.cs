using System;
using System.Collections.Generic;

using PrileVo.Frc.Dashboard.Clients;

namespace PrileVo.Frc.Dashboard.ProcessingGraphs
{
  /// <summary>
  /// Ties one dashboard client and one camera client into a unit that starts and stops together.
  /// Run gives both clients this graph's parameter and output dictionaries and its TreeID, then
  /// runs the dashboard client before the camera client. Stop stops them in the same order. Both
  /// clients must be assigned before Run; otherwise the first access to a missing client throws a
  /// NullReferenceException.
  /// </summary>
  public class ProcessingGraph
  {
    #region Properties

    private Dictionary<string, 
      object> _GraphParameters;
		public Dictionary<string, 
      object> GraphParameters
		{
			get
			{
				return _GraphParameters;
			}
			set
			{
				if (_GraphParameters == value) return;
				_GraphParameters = value;
			}
		}
		
		private Dictionary<string, 
      object> _GraphOutputs;
		public Dictionary<string, 
      object> GraphOutputs
		{
			get
			{
				return _GraphOutputs;
			}
			set
			{
				if (_GraphOutputs == value) return;
				_GraphOutputs = value;
			}
		}

    private bool _IsRunning;

    private IRawCameraProcessor camClient;

    public IRawCameraProcessor CameraClient
    {
      get { return camClient; }
      set { camClient = value; }
    }

    private IRawDashboardProcessor dashClient;

    public IRawDashboardProcessor DashboardClient
    {
      get { return dashClient; }
      set { dashClient = value; }
    }

    private string name;

    public string Name
    {
      get { return name; }
      set { name = value; }
    }

    private string description;

    public string Description
    {
      get { return description; }
      set { description = value; }
    }
	
    private Guid treeID;
    
    public Guid TreeID
    {
      get { return treeID; }
      private set { treeID = value; }
    }
    #endregion

    public ProcessingGraph()
    {
      // Each graph gets a fresh Guid here, and TreeID can only be changed inside the class.
      TreeID = Guid.NewGuid();
			GraphParameters = new Dictionary<string, object>();
			GraphOutputs = new Dictionary<string, object>();
    }

    public void Run()
    {
      if (IsRunning)
        return;

      lock (this)
      {
		    // These assignments must come before either Run, so the clients already see the
		    // parameters, outputs and ID when they start.
		    DashboardClient.GraphOutputs = GraphOutputs;
		    CameraClient.GraphOutputs = GraphOutputs;
		    DashboardClient.GraphParameters = GraphParameters;
		    CameraClient.GraphParameters = GraphParameters;
		    DashboardClient.GraphID = TreeID;
		    CameraClient.GraphID = TreeID;

		    // If either Run throws, IsRunning stays false, and a dashboard client already started
		    // is stopped again.
		    DashboardClient.Run();
		    try
		    {
		      CameraClient.Run();
		    }
		    catch
		    {
		      DashboardClient.Stop();
		      throw;
		    }
        IsRunning = true;
      }
    }

    public void Stop()
    {
      if (!IsRunning)
        return;

      // Run and Stop do nothing when the graph is already in the requested state, so repeated
      // calls are harmless.
      DashboardClient.Stop();
      CameraClient.Stop();
      IsRunning = false;
    }

    public bool IsRunning
    {
      get { return _IsRunning; }
      set { _IsRunning = value; }
    }
  }
}
