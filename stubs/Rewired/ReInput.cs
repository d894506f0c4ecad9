// Stand-in for Rewired's ReInput (gamepad library not available here): hands out the players fed by the start.
using System.Collections.Generic;

namespace Rewired
{
    public static class ReInput
    {
        public static readonly PlayerHelper players = new PlayerHelper();

        // Clears every player's buttons, axes and joysticks (tests).
        public static void Reset()
        {
            foreach (Player p in players.all.Values)
                p.clear();
        }

        public sealed class PlayerHelper
        {
            internal readonly Dictionary<int, Player> all = new Dictionary<int, Player>();

            public Player GetPlayer(int playerId)
            {
                Player p;
                if (!all.TryGetValue(playerId, out p))
                {
                    p = new Player();
                    all[playerId] = p;
                }
                return p;
            }
        }
    }
}
