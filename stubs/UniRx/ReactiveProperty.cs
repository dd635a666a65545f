// Stand-in for UniRx's ReactiveProperty (stubs/UniRx).
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;

namespace UniRx
{
    /// <summary>
    /// Unlike UniRx's ReactiveProperty, this has no Dispose, so subscribers are never sent
    /// OnCompleted.
    /// </summary>
    public class ReactiveProperty<T> : IObservable<T>
    {
        T value;
        readonly List<IObserver<T>> observers = new List<IObserver<T>>();

        public ReactiveProperty() { }
        public ReactiveProperty(T initialValue) { value = initialValue; }

        public T Value
        {
            get { return value; }
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value)) return;
                this.value = value;
                foreach (var o in observers.ToArray())
                    if (observers.Contains(o)) o.OnNext(value);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            observer.OnNext(value);
            observers.Add(observer);
            return Disposable.Create(() => observers.Remove(observer));
        }

        public override string ToString() { return value == null ? "(null)" : value.ToString(); }
    }
}
