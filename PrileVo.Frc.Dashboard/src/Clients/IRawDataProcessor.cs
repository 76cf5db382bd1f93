using System;
using System.Collections.Generic;

namespace PrileVo.Frc.Dashboard.Clients
{
    /// <summary>
    /// Node of a processing tree, as the graph, the players and the other nodes reach it. T is the
    /// kind of node, so that telemetry and camera trees do not mix.
    /// </summary>
    public interface IRawDataProcessor<T> where T : IRawDataProcessor<T>
    {
        Guid GraphID { get; set; }

        Dictionary<string, object> GraphParameters { get; set; }

        Dictionary<string, object> GraphOutputs { get; set; }

        void Process (byte[] data);

        void Run ();

        void Stop ();
    }

    /// <summary>
    /// Node of a telemetry tree.
    /// </summary>
    public interface IRawDashboardProcessor : IRawDataProcessor<IRawDashboardProcessor>
    {
    }

    /// <summary>
    /// Node of a camera tree.
    /// </summary>
    public interface IRawCameraProcessor : IRawDataProcessor<IRawCameraProcessor>
    {
    }
}
