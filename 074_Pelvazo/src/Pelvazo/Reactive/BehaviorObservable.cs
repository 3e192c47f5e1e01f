/*
 * Wraps a BehaviorSubject fed by an upstream subscription, so callers can subscribe or read its
 * latest value synchronously; disposing it tears down both.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Subjects;

namespace Pelvazo.Reactive
{
    public class BehaviorObservable<T> : IObservable<T>, IDisposable
    {
        private readonly BehaviorSubject<T> _subject;
        private readonly IDisposable _subscription;
        
        public BehaviorObservable(BehaviorSubject<T> subject, IDisposable subscription)
        {
            _subject = subject;
            _subscription = subscription;
        }

        public IDisposable Subscribe(IObserver<T> observer) => _subject.Subscribe(observer);

        public T Value => _subject.Value;

        public void Dispose()
        {
            // Ends the upstream subscription first, so the source stops feeding the subject before
            // the subject itself is disposed.
            _subscription.Dispose();
            _subject.Dispose();
        }
    }
}
