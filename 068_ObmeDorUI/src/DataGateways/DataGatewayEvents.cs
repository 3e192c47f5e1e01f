/*
 * Publishes gateway-created and gateway-deleted notifications to in-process subscribers through
 * two Rx subjects held by one shared instance. Callers raise an event by passing an id, which is
 * wrapped in an event object and pushed synchronously to the observers subscribed at that moment;
 * observers that subscribe later do not get earlier events. A null id throws ArgumentNullException
 * in the event constructor before anything is published.
 */
using System;
using Autofac.AttributeExtensions;
using System.Reactive.Subjects;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataGateways
{
    public class DataGatewayCreated
    {
        public DataGatewayCreated(DataGatewayId dataGatewayId)
        {
            DataGatewayId = dataGatewayId ?? throw new ArgumentNullException(nameof(dataGatewayId));
        }

        public DataGatewayId DataGatewayId { get; }
    }

    public class DataGatewayDeleted
    {
        public DataGatewayDeleted(DataGatewayId dataGatewayId)
        {
            DataGatewayId = dataGatewayId ?? throw new ArgumentNullException(nameof(dataGatewayId));
        }

        public DataGatewayId DataGatewayId { get; }
    }

    [SingleInstance(As = new[] { typeof(IDataGatewayEvents), typeof(IDataGatewayCreatedObservable), typeof(IDataGatewayDeletedObservable) })]
    public class DataGatewayEvents : IDataGatewayEvents, IDataGatewayCreatedObservable, IDataGatewayDeletedObservable, IDisposable
    {
        private readonly Subject<DataGatewayCreated> _dataGatewayCreated = new Subject<DataGatewayCreated>();
        private readonly Subject<DataGatewayDeleted> _dataGatewayDeleted = new Subject<DataGatewayDeleted>();

        public void DataGatewayCreated(DataGatewayId gatewayId)
        {
            _dataGatewayCreated.OnNext(new DataGatewayCreated(gatewayId));
        }
        public void DataGatewayDeleted(DataGatewayId gatewayId)
        {
            _dataGatewayDeleted.OnNext(new DataGatewayDeleted(gatewayId));
        }
      
        public IDisposable Subscribe(IObserver<DataGatewayCreated> observer)
        {
            return _dataGatewayCreated.Subscribe(observer);
        }

        public IDisposable Subscribe(IObserver<DataGatewayDeleted> observer)
        {
            return _dataGatewayDeleted.Subscribe(observer);
        }

        // After disposal both subjects throw ObjectDisposedException on any further publish or
        // subscribe.
        public void Dispose()
        {
            _dataGatewayCreated.Dispose();
            _dataGatewayDeleted.Dispose();
        }
    }
}
