// Stand-in for UniRx (reactive extensions for Unity): reactive properties, subjects and the few
// observable operators the game calls. Subscribers are called synchronously.
using System;
using System.Collections.Generic;

namespace UniRx
{
  public partial class Subject<T> : IObservable<T>, IObserver<T>
  {
    readonly List<IObserver<T>> observers = new List<IObserver<T>>();
    public bool HasObservers { get { return observers.Count > 0; } }
    public void OnNext(T value) { foreach (var o in observers.ToArray()) o.OnNext(value); }
    /// <summary>
    /// Observers stay subscribed after an error, and later values still reach them; UniRx's Subject
    /// stops and drops its observers on OnError.
    /// </summary>
    public void OnError(Exception error) { foreach (var o in observers.ToArray()) o.OnError(error); }
    /// <summary>
    /// A later subscriber is added as usual and gets later values; UniRx's Subject, once completed,
    /// tells a new subscriber OnCompleted at once and ignores further OnNext calls.
    /// </summary>
    public void OnCompleted() { foreach (var o in observers.ToArray()) o.OnCompleted(); observers.Clear(); }
    public IDisposable Subscribe(IObserver<T> observer)
    {
      observers.Add(observer);
      return Disposable.Create(() => observers.Remove(observer));
    }
    public void Dispose() { observers.Clear(); }
  }

  /// <summary>Tells its subscribers the current value when they subscribe, then every change.</summary>
  [Serializable]
  public partial class ReactiveProperty<T> : IObservable<T>, IDisposable
  {
    T value;
    [NonSerialized] Subject<T> changes;
    public ReactiveProperty() { }
    public ReactiveProperty(T initialValue) { value = initialValue; }

    public T Value
    {
      get { return value; }
      set
      {
        if (EqualityComparer<T>.Default.Equals(this.value, value)) return;
        this.value = value;
        if (changes != null) changes.OnNext(value);
      }
    }
    public void SetValueAndForceNotify(T v) { value = v; if (changes != null) changes.OnNext(v); }
    public bool HasValue { get { return true; } }

    public IDisposable Subscribe(IObserver<T> observer)
    {
      if (changes == null) changes = new Subject<T>();
      observer.OnNext(value);
      return changes.Subscribe(observer);
    }
    public void Dispose() { if (changes != null) changes.OnCompleted(); }
    public override string ToString() { return value == null ? "(null)" : value.ToString(); }
  }

  [Serializable] public partial class IntReactiveProperty : ReactiveProperty<int> { public IntReactiveProperty() { } public IntReactiveProperty(int v) : base(v) { } }
  [Serializable] public partial class StringReactiveProperty : ReactiveProperty<string> { public StringReactiveProperty() { } public StringReactiveProperty(string v) : base(v) { } }
  [Serializable] public partial class FloatReactiveProperty : ReactiveProperty<float> { public FloatReactiveProperty() { } public FloatReactiveProperty(float v) : base(v) { } }
  [Serializable] public partial class BoolReactiveProperty : ReactiveProperty<bool> { public BoolReactiveProperty() { } public BoolReactiveProperty(bool v) : base(v) { } }

  public static partial class Disposable
  {
    public static readonly IDisposable Empty = Create(() => { });
    public static IDisposable Create(Action dispose) { return new ActionDisposable(dispose); }
    class ActionDisposable : IDisposable
    {
      Action action;
      public ActionDisposable(Action a) { action = a; }
      public void Dispose() { var a = action; action = null; if (a != null) a(); }
    }
  }

  class AnonymousObserver<T> : IObserver<T>
  {
    readonly Action<T> onNext; readonly Action<Exception> onError; readonly Action onCompleted;
    public AnonymousObserver(Action<T> n, Action<Exception> e, Action c) { onNext = n; onError = e; onCompleted = c; }
    public void OnNext(T v) { if (onNext != null) onNext(v); }
    public void OnError(Exception e) { if (onError != null) onError(e); else throw e; }
    public void OnCompleted() { if (onCompleted != null) onCompleted(); }
  }

  class AnonymousObservable<T> : IObservable<T>
  {
    readonly Func<IObserver<T>, IDisposable> subscribe;
    public AnonymousObservable(Func<IObserver<T>, IDisposable> s) { subscribe = s; }
    public IDisposable Subscribe(IObserver<T> o) { return subscribe(o); }
  }

  public static partial class Observable
  {
    public static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe) { return new AnonymousObservable<T>(subscribe); }
    public static IObservable<T> Empty<T>() { return Create<T>(o => { o.OnCompleted(); return Disposable.Empty; }); }
    public static IObservable<T> Return<T>(T value) { return Create<T>(o => { o.OnNext(value); o.OnCompleted(); return Disposable.Empty; }); }
    public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
    {
      // An exception from the predicate goes up to whoever raised the value; UniRx's Where passes
      // it to the observer's OnError instead, and Select does the same for its selector.
      return Create<T>(o => source.Subscribe(new AnonymousObserver<T>(v => { if (predicate(v)) o.OnNext(v); }, o.OnError, o.OnCompleted)));
    }
    public static IObservable<R> Select<T, R>(this IObservable<T> source, Func<T, R> selector)
    {
      return Create<R>(o => source.Subscribe(new AnonymousObserver<T>(v => o.OnNext(selector(v)), o.OnError, o.OnCompleted)));
    }
  }

  public static partial class ObservableExtensions
  {
    public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) { return source.Subscribe(new AnonymousObserver<T>(onNext, null, null)); }
    public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted) { return source.Subscribe(new AnonymousObserver<T>(onNext, null, onCompleted)); }
    public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError) { return source.Subscribe(new AnonymousObserver<T>(onNext, onError, null)); }
    public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError, Action onCompleted) { return source.Subscribe(new AnonymousObserver<T>(onNext, onError, onCompleted)); }
  }
}
