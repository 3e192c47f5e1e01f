using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Pelvazo.Reactive
{
    public static class ObservableExtensions
    {
        public static IObservable<T> DoOnComplete<T>(
            this IObservable<T> source,
            Action onComplete) => source.Do(_ => { }, _ => { }, onComplete);

        public static IObservable<T> DoOnError<T>(
            this IObservable<T> source,
            Action<Exception> doAction) => source.Do(_ => { }, doAction);

        /// <summary>
        /// Creates a BehaviorObservable which wraps a BehaviorSubject and exposes the Value directly.
        /// </summary>
        public static BehaviorObservable<T> SubscribeLatest<T>(
            this IObservable<T> observable,
            T initialValue)
        {
            var subject = new BehaviorSubject<T>(initialValue);
            var subscription = observable.Subscribe(subject);
            return new BehaviorObservable<T>(subject, subscription);
        }

        /// <summary>
        /// Creates an observable on the list of items emitted by the given observable, i.e.:
        /// If the source observable emits 3 elements, this observable emits a list with 3 elements.
        /// </summary>
        public static BehaviorObservable<IEnumerable<T>> SubscribeAllLatest<T>(this IObservable<T> observable) =>
            observable.Scan(Enumerable.Empty<T>(), (items, item) => items.Concat(new[] {item})).SubscribeLatest(Enumerable.Empty<T>());

        /// <summary>
        /// Returns the same instance so registering it for disposal can be chained after Subscribe.
        /// </summary>
        public static T DisposeWith<T>(
            this T disposable,
            CompositeDisposable compositeDisposable) where T : IDisposable
        {
            compositeDisposable.Add(disposable);
            return disposable;
        }

        /// <summary>
        /// Multicasts the underlying sequence to all of its subscribers. This allows sharing 
        /// subscriptions as a simple unicast-multicast streaming solution.
        /// </summary>
        public static IObservable<T> Share<T>(
            this IObservable<T> observable) =>
            observable.Publish().RefCount();
            
        /// <summary>
        /// Multicasts the underlying sequence to all of its subscribers. This allows sharing 
        /// subscriptions as a simple unicast-multicast streaming solution. A replay subject will 
        /// be created, which caches everything sent through the underlying observable.
        /// </summary>
        public static IObservable<T> ShareReplay<T>(
            this IObservable<T> observable) =>
            observable.Replay().RefCount();
        
        /// <summary>
        /// Multicasts the underlying sequence to all of its subscribers. This allows sharing 
        /// subscriptions as a simple unicast-multicast streaming solution. A replay subject 
        /// will be created, with a maximum capacity specified in the bufferSize. Subscribers 
        /// will initially start receiving the n latest messages (where n is the bufferSize).
        /// </summary>
        public static IObservable<T> ShareReplay<T>(
            this IObservable<T> observable, int bufferSize) =>
            observable.Replay(bufferSize).RefCount();
        
        public static IObservable<T> Flatten<T>(this IObservable<IEnumerable<T>> observable) =>
            observable.SelectMany(xs => xs);
        
        public static IObservable<T> Flatten<T>(this IObservable<IObservable<T>> observable) =>
            observable.SelectMany(xs => xs);
        
        /// <summary>
        /// Act as an on/off switch that lets items pass normally, except when the switch it turned off (false) 
        /// in which case items from the observable are buffered which are then replayed to the observer when the switch is turned on (true).
        /// <param name="source">The observable receiving a sequence of items.</param>
        /// <param name="pauser">The on/off switch - the "pausing" observable mechanism.</param>
        /// </summary>
        public static IObservable<T> PausableBuffered<T>(this IObservable<T> source, IObservable<bool> pauser) =>
            source.InnerPausableBuffered(pauser, default);
           
        /// <summary>
        /// Act as an on/off switch that lets items pass normally, except when the switch it turned off (false) 
        /// in which case items from the observable are buffered which are then replayed to the observer when the switch is turned on (true).
        /// <param name="source">The observable receiving a sequence of items.</param>
        /// <param name="pauser">The on/off switch - the "pausing" observable mechanism.</param>
        /// <param name="bufferLimit">The buffer limit.</param>
        /// </summary>
        public static IObservable<T> PausableBuffered<T>(this IObservable<T> source, IObservable<bool> pauser, int bufferLimit) =>
            source.InnerPausableBuffered(pauser, bufferLimit);

        private static IObservable<T> InnerPausableBuffered<T>(
            this IObservable<T> source,
            IObservable<bool> pauser,
            int? bufferLimit)
        {
            // Everything is built per subscriber, so each subscriber gets its own published source
            // and pauser and its own buffer.
            return Observable.Create<T>(observer =>
            {
                var published = source.Publish();
                // StartWith(false) makes the stream start paused, so items are buffered until the
                // pauser first emits true; DistinctUntilChanged stops repeated true or false
                // values from opening extra windows.
                var states = pauser.StartWith(false).DistinctUntilChanged().Publish();
                var unpaused = states.Where(isGoing => isGoing);
                var paused = states.Where(isGoing => !isGoing);
                // Live path: a window opens on each true and closes on the next false, and Switch
                // forwards items only while the window is open.
                var liveItems = published
                    .Window(unpaused, _ => paused)
                    .Switch();
                // Paused path: a window opens on each false and closes on the next true; ToArray
                // emits the collected items only when that window closes, which is the moment the
                // stream resumes.
                var releasedItems = published
                    .Window(paused, _ => unpaused)
                    .SelectMany(s => bufferLimit.HasValue ? s.TakeLast(bufferLimit.Value).ToArray() : s.ToArray())
                    .Select(b => b.ToObservable())
                    .Switch();
                var merged = liveItems.Merge(releasedItems);
                
                // The subscription to the merged stream is made before Connect, so no early item
                // from the source or pauser is missed.
                return new CompositeDisposable(
                    merged.Subscribe(observer),
                    states.Connect(),
                    published.Connect());
            });
        }
        
        /// <summary>
        ///  Filters the items emitted by an Observable, only to select those who are not null.
        /// </summary>
        public static IObservable<T> NotNull<T>(this IObservable<T> items) => 
            items.Where(i => i != null);
    }
}
