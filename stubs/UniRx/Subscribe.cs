// Stand-in for UniRx's Subscribe overloads (stubs/UniRx), global so they outrank System.Reactive's where a file has `using System;` too.
using System;

public static class UniRxSubscribeExtensions
{
    public static IDisposable Subscribe<T>(this IObservable<T> source)
    {
        return ObservableExtensions.Subscribe(source);
    }

    public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
    {
        return ObservableExtensions.Subscribe(source, onNext);
    }
}
