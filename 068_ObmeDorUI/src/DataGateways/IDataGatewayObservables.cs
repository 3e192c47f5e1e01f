using System;

namespace ObmeDor.UI.DataGateways
{
    /// <summary>Data gateways created in the portal, as they are registered (<see cref="DataGatewayEvents"/>).</summary>
    public interface IDataGatewayCreatedObservable : IObservable<DataGatewayCreated>
    {
    }

    /// <summary>Data gateways deleted from the portal (<see cref="DataGatewayEvents"/>).</summary>
    public interface IDataGatewayDeletedObservable : IObservable<DataGatewayDeleted>
    {
    }
}
