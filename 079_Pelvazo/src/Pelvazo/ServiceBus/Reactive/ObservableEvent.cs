/*
 * Turns bus event handling into an observable: each event passed to Handle is pushed through a
 * synchronized subject to every current subscriber, with no replay for later ones. Dispose
 * releases the underlying subject.
 */
using System;
using System.Reactive.Subjects;
using Pelvazo.ServiceBus.Api;
namespace Pelvazo.ServiceBus.Reactive
{
    public class ObservableEvent<TEvent> : IBusEventListener<TEvent>, IObservable<TEvent>, IDisposable where TEvent : IBusEvent
    {
        private readonly Subject<TEvent> _subject;
        private readonly ISubject<TEvent, TEvent> _synchronizedSubject;
        public ObservableEvent()
        {
            _subject = new Subject<TEvent>();
            _synchronizedSubject = Subject.Synchronize(_subject);
        }
        public void Handle(TEvent busEvent) => _synchronizedSubject.OnNext(busEvent);
        public IDisposable Subscribe(IObserver<TEvent> observer) => _synchronizedSubject.Subscribe(observer);
        public void Dispose() => _subject.Dispose();
    }
}
