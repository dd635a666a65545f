// Stand-in for the Unity engine's Animator: triggers and bools whose effects come from the host's controller data (stubs/UnityEngine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : ScriptableObject
    {
        /// <summary>
        /// Unity's RuntimeAnimatorController has no such table; here it maps each trigger name to
        /// the action run when the trigger fires, and a trigger with no entry stays pending.
        /// </summary>
        public Dictionary<string, Action<Animator>> triggers = new Dictionary<string, Action<Animator>>();
    }

    public class Animator : Behaviour
    {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        public RuntimeAnimatorController runtimeAnimatorController;
        /// <summary>
        /// Never read by this stub, so unlike Unity it scales neither the trigger rules nor After
        /// delays.
        /// </summary>
        public float speed = 1;
        readonly HashSet<string> pendingTriggers = new HashSet<string>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly List<(float time, Action action)> timed = new List<(float, Action)>();

        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char ch in name) h = (h ^ ch) * 16777619;
            names[(int)h] = name;
            return (int)h;
        }
        static string Name(int id) => names.TryGetValue(id, out var n) ? n : id.ToString();

        // As in Unity, an animator on an inactive object takes no parameters and forgets them on deactivation.
        public void SetTrigger(string name) { if (gameObject.activeInHierarchy) pendingTriggers.Add(name); }
        public void SetTrigger(int id) => SetTrigger(Name(id));
        public void ResetTrigger(string name) => pendingTriggers.Remove(name);
        public void ResetTrigger(int id) => pendingTriggers.Remove(Name(id));
        public void SetBool(string name, bool value) { if (gameObject.activeInHierarchy) bools[name] = value; }
        public void SetBool(int id, bool value) => SetBool(Name(id), value);
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public bool GetBool(int id) => GetBool(Name(id));

        public bool IsTriggerSet(string name) => pendingTriggers.Contains(name);
        public void After(float seconds, Action action) => timed.Add((Time.time + seconds, action));

        internal void Tick()
        {
            var rules = runtimeAnimatorController != null ? runtimeAnimatorController.triggers : null;
            if (rules != null)
                foreach (var t in new List<string>(pendingTriggers))
                    if (pendingTriggers.Contains(t) && rules.TryGetValue(t, out var rule)) { pendingTriggers.Remove(t); Run(() => rule(this)); }
            var due = timed.FindAll(x => x.time <= Time.time + Time.Eps);
            timed.RemoveAll(x => x.time <= Time.time + Time.Eps);
            foreach (var x in due) if (isActiveAndEnabled) Run(x.action);
        }
        internal override void Sync(bool active) { if (!active) { pendingTriggers.Clear(); bools.Clear(); timed.Clear(); } }
        static void Run(Action a) { try { a(); } catch (Exception e) { Debug.LogException(e); } }
    }
}
