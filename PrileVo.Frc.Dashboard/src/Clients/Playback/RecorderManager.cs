/*
 * Hands out one CoreDataRecorder per Guid. Each recorder is created, pointed at a fixed recordings
 * directory, and opened on first request.
 */
using System;
using System.Collections.Generic;
using PrileVo.Frc.Dashboard.Clients.Playback.Core;

namespace PrileVo.Frc.Dashboard.Clients.Playback
{
  public static class RecorderManager
  {
    private static Dictionary<Guid, CoreDataRecorder> recorders = new Dictionary<Guid,CoreDataRecorder>();

    public static CoreDataRecorder GetRecorder(Guid id)
    {
      CoreDataRecorder recorder;

      if (recorders.ContainsKey(id))
      {
        recorder = recorders[id];
      }
      else
      {
        recorder = new CoreDataRecorder();
        // The directory is set and Open called only when the new recorder does not already report
        // itself open. Later calls for the same id get the cached recorder without reopening.
        if (!recorder.IsOpen)
        {
          recorder.DataDirectory = @"C:\DashboardRecordings";
          recorder.Open();
        }

        recorders[id] = recorder;
      }

      return recorder;
    }
  }
}
