// Stand-in for UniRx's CompositeDisposable and AddTo (stubs/UniRx).
using System;
using System.Collections.Generic;

namespace UniRx
{
    public class CompositeDisposable : IDisposable
    {
        readonly List<IDisposable> items = new List<IDisposable>();
        bool disposed;

        public void Add(IDisposable item)
        {
            // A null item is stored here, while UniRx's Add throws ArgumentNullException for null.
            if (disposed) item.Dispose();
            else items.Add(item);
        }

        public void Clear()
        {
            var all = items.ToArray();
            items.Clear();
            foreach (var d in all) d.Dispose();
        }

        public void Dispose()
        {
            disposed = true;
            Clear();
        }
    }

    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, CompositeDisposable container) where T : IDisposable
        {
            container.Add(disposable);
            return disposable;
        }
    }
}
