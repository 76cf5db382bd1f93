/*
 * Keeps one CoreRecordPlayer per graph ID, created on first request with no file loaded, so the
 * camera and dashboard player nodes of one graph share it; nothing here ever removes an entry.
 */
using System;
using System.Collections.Generic;
using PrileVo.Frc.Dashboard.Clients.Playback.Core;

namespace PrileVo.Frc.Dashboard.Clients.Playback
{
    public static class RecordPlayerManager
    {
        static Dictionary<Guid,CoreRecordPlayer> players=new Dictionary<Guid, CoreRecordPlayer>();
        
        public static CoreRecordPlayer GetPlayer (Guid treeID)
        {
            CoreRecordPlayer player;
            if (players.ContainsKey(treeID)) {
                player=players[treeID];
            } else {
                player=new CoreRecordPlayer();
                players[treeID]=player;
            }
            return player;
        }
    }
}
