/*
 * Static helpers over Rewired players that enable or disable every controller map for a set of
 * player ids, or read whether a player's maps are enabled.
 */
using Rewired;

namespace Utility.Manager
{
    public static class RewiredUtility
    {
        public static void SetPlayersControllerActive(bool value, params int[] playerIds)
        {
            for (var i = 0; i < playerIds.Length; i++)
            {
                ReInput.players.GetPlayer(playerIds[i]).controllers.maps.SetAllMapsEnabled(value);
            }
        }
        
        public static bool IsPlayerControllerActive(bool value, int playerId)
        {
          // Reports only the enabled flag of the map at index 0.
          return ReInput.players.GetPlayer(playerId).controllers.maps.GetMap(0).enabled;
        }
    }
}
