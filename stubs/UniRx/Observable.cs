// Stand-in for UniRx's Observable: frame-driven sources, coroutine bridges and operators handed on to System.Reactive (stubs/UniRx).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Threading;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public sealed class UniRxRunner : MonoBehaviour { }

    // Game (scaled) time, advanced by Time.deltaTime once a frame; drives Delay and EveryUpdate.
    sealed class FrameScheduler : IScheduler
    {
        static readonly List<Action> ticks = new List<Action>();
        public static readonly FrameScheduler Instance = new FrameScheduler();
        readonly List<KeyValuePair<long, Action>> queue = new List<KeyValuePair<long, Action>>();
        long clock;
        int frame;
        UniRxRunner runner;

        FrameScheduler()
        {
            frame = Time.frameCount;
            Engine.Updated += Tick;
            Engine.Resetting += () => { ticks.Clear(); queue.Clear(); clock = 0; frame = 0; runner = null; };
        }

        long Clock
        {
            get
            {
                for (; frame < Time.frameCount; frame++) clock += (long)Math.Round(Time.deltaTime * TimeSpan.TicksPerSecond);
                return clock;
            }
        }

        /// <summary>
        /// Now counts scaled game time from the Unix epoch, unlike UniRx's schedulers, whose Now is
        /// the system clock.
        /// </summary>
        public DateTimeOffset Now { get { return DateTimeOffset.UnixEpoch.AddTicks(Clock); } }

        public MonoBehaviour Runner
        {
            get
            {
                if (runner == null)
                {
                    var go = new GameObject("UniRxRunner");
                    UnityEngine.Object.DontDestroyOnLoad(go);
                    runner = go.AddComponent<UniRxRunner>();
                }
                return runner;
            }
        }

        public static IDisposable EveryFrame(Action tick)
        {
            ticks.Add(tick);
            return Disposable.Create(() => ticks.Remove(tick));
        }

        public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action)
        {
            return Schedule(state, TimeSpan.Zero, action);
        }

        public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            return Schedule(state, dueTime - Now, action);
        }

        public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            var inner = new SingleAssignmentDisposable();
            var cancel = new BooleanDisposable();
            queue.Add(new KeyValuePair<long, Action>(Clock + Math.Max(0, dueTime.Ticks), () =>
            {
                if (!cancel.IsDisposed) inner.Disposable = action(this, state);
            }));
            return new System.Reactive.Disposables.CompositeDisposable(cancel, inner);
        }

        void Tick()
        {
            foreach (var t in ticks.ToArray())
                if (ticks.Contains(t)) t();
            while (true)
            {
                int i = queue.FindIndex(p => p.Key <= Clock);
                if (i < 0) break;
                var run = queue[i].Value;
                queue.RemoveAt(i);
                run();
            }
        }
    }

    public static class Observable
    {
        public static IObservable<long> EveryUpdate()
        {
            return Rx.Create<long>(o =>
            {
                long count = 0;
                return FrameScheduler.EveryFrame(() => o.OnNext(count++));
            });
        }

        public static IObservable<Unit> FromCoroutine(Func<IEnumerator> coroutine)
        {
            return FromCoroutine(_ => coroutine());
        }

        public static IObservable<Unit> FromCoroutine(Func<CancellationToken, IEnumerator> coroutine)
        {
            return Rx.Create<Unit>(o =>
            {
                var cts = new CancellationTokenSource();
                var runner = FrameScheduler.Instance.Runner;
                bool done = false;
                // Coroutines run on a hidden DontDestroyOnLoad object made on first use, where
                // UniRx starts them through its MainThreadDispatcher.
                var handle = runner.StartCoroutine(Run(coroutine(cts.Token), o, cts.Token, () => done = true));
                return () =>
                {
                    cts.Cancel();
                    if (!done && handle != null && runner != null) runner.StopCoroutine(handle);
                };
            });
        }

        static IEnumerator Run(IEnumerator coroutine, IObserver<Unit> observer, CancellationToken token, Action finished)
        {
            yield return coroutine;
            finished();
            if (token.IsCancellationRequested) yield break;
            observer.OnNext(Unit.Default);
            observer.OnCompleted();
        }

        public static IObservable<Unit> ToObservable(this IEnumerator coroutine)
        {
            return FromCoroutine(() => coroutine);
        }

        public static IObservable<Unit> SelectMany<T>(this IObservable<T> source, Func<T, IEnumerator> coroutine)
        {
            return Rx.SelectMany(source, x => FromCoroutine(() => coroutine(x)));
        }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return Rx.Where(source, predicate);
        }

        public static IObservable<T> Take<T>(this IObservable<T> source, int count)
        {
            return Rx.Take(source, count);
        }

        public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime)
        {
            return Rx.Delay(source, dueTime, FrameScheduler.Instance);
        }

        public static IObservable<T> TakeUntilDestroy<T>(this IObservable<T> source, GameObject target)
        {
            // Completion comes from polling, at the first frame tick after the object is gone,
            // while UniRx completes from an OnDestroy trigger when OnDestroy runs.
            return TakeUntil(source, () => target == null);
        }

        public static IObservable<T> TakeUntilDestroy<T>(this IObservable<T> source, Component target)
        {
            return TakeUntil(source, () => target == null);
        }

        public static IObservable<T> TakeUntilDisable<T>(this IObservable<T> source, GameObject target)
        {
            return TakeUntil(source, () => target == null || !target.activeInHierarchy);
        }

        // Ends when `ended` holds: checked before each value and once a frame.
        static IObservable<T> TakeUntil<T>(IObservable<T> source, Func<bool> ended)
        {
            var end = Rx.Where(Rx.StartWith(EveryUpdate(), 0L), _ => ended());
            return Rx.TakeUntil(Rx.TakeWhile(source, _ => !ended()), end);
        }

        public static IObservable<TProperty> ObserveEveryValueChanged<TSource, TProperty>(this TSource source, Func<TSource, TProperty> propertySelector) where TSource : class
        {
            return Rx.Create<TProperty>(o =>
            {
                bool first = true;
                TProperty last = default(TProperty);
                Action check = () =>
                {
                    var unityObject = source as UnityEngine.Object;
                    if (source == null || (unityObject is object && unityObject == null)) { o.OnCompleted(); return; }
                    var current = propertySelector(source);
                    if (!first && EqualityComparer<TProperty>.Default.Equals(last, current)) return;
                    first = false;
                    last = current;
                    o.OnNext(current);
                };
                check();
                return FrameScheduler.EveryFrame(check);
            });
        }
    }
}
