// Stand-in for Rewired's players and touch buttons; the host uses ReInput.SetButton and TouchButton.Tap (stubs/Rewired).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public class Player
    {
        /// <summary>
        /// Every player reads one shared set of pressed actions, whereas Rewired keeps input per
        /// player.
        /// </summary>
        public bool GetButton(string actionName) { return ReInput.pressed.Contains(actionName); }
    }

    public static class ReInput
    {
        internal static readonly HashSet<string> pressed = new HashSet<string>();
        public static readonly PlayerHelper players = new PlayerHelper();

        static ReInput() { Engine.Resetting += () => pressed.Clear(); }

        public static void SetButton(string actionName, bool isPressed)
        {
            if (isPressed) pressed.Add(actionName);
            else pressed.Remove(actionName);
        }

        public sealed class PlayerHelper
        {
            readonly Dictionary<string, Player> byName = new Dictionary<string, Player>();

            public Player GetPlayer(string name)
            {
                Player player;
                if (!byName.TryGetValue(name, out player)) byName[name] = player = new Player();
                return player;
            }
        }
    }
}

namespace Rewired.ComponentControls
{
    public class TouchButton : MonoBehaviour
    {
        public bool interactable = true;

        public event Action ButtonUpEvent;

        // Stand-in: what a finger lifted off the button does; nothing while not interactable.
        public void Tap()
        {
            if (interactable && isActiveAndEnabled && ButtonUpEvent != null) ButtonUpEvent();
        }
    }
}
