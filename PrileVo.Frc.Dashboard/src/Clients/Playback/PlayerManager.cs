/*
 * Hands out one shared CoreRecordPlayer per Guid, creating it on first request and returning the
 * same instance afterwards.
 */
using System;
using System.Collections.Generic;
using PrileVo.Frc.Dashboard.Clients.Playback.Core;

namespace PrileVo.Frc.Dashboard.Clients.Playback
{
  public static class PlayerManager
  {
    private static Dictionary<Guid, CoreRecordPlayer> players = new Dictionary<Guid, CoreRecordPlayer>();

    public static CoreRecordPlayer GetPlayer(Guid id)
    {
      CoreRecordPlayer player;
      // On a miss, TryGetValue leaves player null, which triggers creation below.
      players.TryGetValue(id, out player);

      if (player == null)
      {
        player = new CoreRecordPlayer();
        players[id] = player;
      }

      return player;
    }
  }
}
