// Stand-in for the Unity engine's MonoBehaviour, its messages and coroutines, and the yield instructions (stubs/UnityEngine).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, on;

        internal override void Sync(bool active)
        {
            if (active && !awoken) { awoken = true; Engine.Call(this, Msg.Awake); }
            bool want = active && enabled && gameObject.activeInHierarchy && !destroyed;
            if (want && !on) { on = true; Engine.Call(this, Msg.OnEnable); }
            else if (!want && on) { on = false; Engine.Call(this, Msg.OnDisable); }
            if (!gameObject.activeInHierarchy) StopAllCoroutines();
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (!gameObject.activeInHierarchy || destroyed)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this, root = routine };
            co.stack.Push(routine);
            Engine.coroutines.Add(co);
            Engine.Step(co);
            return co;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.done = true; }
        public void StopCoroutine(IEnumerator routine) { foreach (var c in Engine.coroutines) if (c.owner == this && c.root == routine) c.done = true; }
        public void StopAllCoroutines() { foreach (var c in Engine.coroutines) if ((object)c.owner == this) c.done = true; }

        /// <summary>
        /// Invoke runs here as a coroutine owned by this component, so StopAllCoroutines also
        /// cancels pending invokes, and so does the object becoming inactive. In Unity,
        /// StopAllCoroutines leaves Invoke calls in place.
        /// </summary>
        public void Invoke(string methodName, float time) => StartCoroutine(InvokeRoutine(methodName, time));
        public void CancelInvoke() { foreach (var c in Engine.coroutines) if ((object)c.owner == this && c.invoke != null) c.done = true; }
        public void CancelInvoke(string methodName) { foreach (var c in Engine.coroutines) if ((object)c.owner == this && c.invoke == methodName) c.done = true; }
        IEnumerator InvokeRoutine(string methodName, float time)
        {
            Engine.coroutines[Engine.coroutines.Count - 1].invoke = methodName;
            if (time > 0) yield return new WaitForSeconds(time); else yield return null;
            Engine.Send(gameObject, methodName, null, SendMessageOptions.DontRequireReceiver, this);
        }
    }

    internal enum Msg { Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationQuit, OnTriggerEnter2D, OnTriggerExit2D, OnGUI }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime;
        float until = -1;
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.realtimeSinceStartup + waitTime;
                // Time.Eps lets the wait end slightly before the target time. Unity's
                // WaitForSecondsRealtime compares real time against the target with no such
                // tolerance.
                if (Time.realtimeSinceStartup + Time.Eps < until) return true;
                until = -1;
                return false;
            }
        }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> p;
        public WaitUntil(Func<bool> predicate) { p = predicate; }
        public override bool keepWaiting => !p();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> p;
        public WaitWhile(Func<bool> predicate) { p = predicate; }
        public override bool keepWaiting => p();
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly List<Coroutine> waiters = new List<Coroutine>();
        internal bool done;
        internal Coroutine waitingFor;
        internal string invoke;
        internal int kind, frame;
        internal float until;
        internal Coroutine() { }
    }
}
