/*
 * Reactive helpers. SubscribeLatest subscribes a source into a BehaviorSubject right away, so the
 * latest value can always be read. SubscribeAllLatest does the same for the growing sequence of
 * every item seen. The remaining methods wrap Rx sharing, replay and flattening operators.
 * BehaviorObservable holds the subject together with its source subscription, so one Dispose ends
 * both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace GarmeFen.Portal.Helpers
{
   public static class ObservableExtensions
   {
      public static BehaviorObservable<T> SubscribeLatest<T>(this IObservable<T> observable, T initialValue)
      {
         var subject = new BehaviorSubject<T>(initialValue);
         // The subscription is made here, not when someone subscribes to the result, so the source
         // runs from this call until Dispose.
         IDisposable subscription = observable.Subscribe(subject);

         return new BehaviorObservable<T>(subject, subscription);
      }

      public static BehaviorObservable<IEnumerable<T>> SubscribeAllLatest<T>(this IObservable<T> observable)
      {
         // Scan appends each item to the running sequence: items 1 then 2 give [1], then [1,2].
         // Before any item arrives, Value is an empty array.
         var allItems = observable
            .Scan(Enumerable.Empty<T>(), (items, item) => items.Append(item))
            .SubscribeLatest(Array.Empty<T>());

         return allItems;
      }

      public static T DisposeWith<T>(this T disposable, CompositeDisposable compositeDisposable) where T : IDisposable
      {
         compositeDisposable.Add(disposable);
         return disposable;
      }

      public static IObservable<T> Share<T>(this IObservable<T> observable)
      {
         // Publish with RefCount connects to the source at the first subscriber and disconnects
         // when the last subscriber leaves.
         return observable.Publish().RefCount();
      }

      public static IObservable<T> ShareReplay<T>(this IObservable<T> observable)
      {
         // Replay buffers every value for later subscribers while connected. The bufferSize
         // overload keeps only the most recent bufferSize values.
         return observable.Replay().RefCount();
      }

      public static IObservable<T> ShareReplay<T>(this IObservable<T> observable, int bufferSize)
      {
         return observable.Replay(bufferSize).RefCount();
      }

      public static IObservable<T> Flatten<T>(this IObservable<IEnumerable<T>> observable)
      {
         return observable.SelectMany(xs => xs);
      }

      public static IObservable<T> Flatten<T>(this IObservable<IObservable<T>> observable)
      {
         return observable.SelectMany(xs => xs);
      }
   }

   public class BehaviorObservable<T> : IObservable<T>, IDisposable
   {
      private readonly BehaviorSubject<T> _subject;
      private readonly IDisposable _subscription;

      public BehaviorObservable(BehaviorSubject<T> subject, IDisposable subscription)
      {
         _subject = subject;
         _subscription = subscription;
      }

      public IDisposable Subscribe(IObserver<T> observer)
      {
         return _subject.Subscribe(observer);
      }

      /// <summary>
      /// Latest value pushed into the subject, starting as the initial value given to
      /// SubscribeLatest.
      /// </summary>
      public T Value => _subject.Value;

      public void Dispose()
      {
         // The source subscription is ended before the subject is disposed, so no value is pushed
         // into a disposed subject.
         _subscription.Dispose();
         _subject.Dispose();
      }
   }
}
