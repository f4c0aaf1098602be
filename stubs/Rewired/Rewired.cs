// Stand-in for Rewired (input): four players whose axes and buttons the host sets.
using System.Collections.Generic;
using System.Linq;

namespace Rewired
{
    public static class ReInput
    {
        public static readonly PlayerHelper players = new();

        internal static void ClearFrame() => players.All.ForEach(p => p.Pressed.Clear());

        internal static void Reset() => players.All.ForEach(p => p.Clear());

        public class PlayerHelper
        {
            internal readonly List<Player> All = Enumerable.Range(0, 4).Select(_ => new Player()).ToList();

            public Player GetPlayer(int playerId) => All[playerId];
        }
    }

    public class Player
    {
        private readonly Dictionary<string, float> _axes = new();
        internal readonly HashSet<string> Pressed = new();

        public readonly ControllerHelper controllers = new();

        /// <summary>
        /// The host holds an axis at a value until it changes it.
        /// </summary>
        public void SetAxis(string name, float value) => _axes[name] = value;

        /// <summary>
        /// The host presses a button: down for the next frame only.
        /// </summary>
        public void PressButton(string name) => Pressed.Add(name);

        internal void Clear()
        {
            _axes.Clear();
            Pressed.Clear();
            controllers.maps.SetAllMapsEnabled(true);
        }

        public float GetAxis(string name) => controllers.maps.Enabled ? _axes.GetValueOrDefault(name) : 0;

        public bool GetButtonDown(string name) => controllers.maps.Enabled && Pressed.Contains(name);

        public class ControllerHelper
        {
            public readonly MapHelper maps = new();
        }

        public class MapHelper
        {
            private readonly ControllerMap _map = new();

            internal bool Enabled => _map.enabled;

            public void SetAllMapsEnabled(bool state) => _map.enabled = state;

            public ControllerMap GetMap(int mapId) => _map;
        }
    }

    public class ControllerMap
    {
        public bool enabled { get; set; } = true;
    }
}
