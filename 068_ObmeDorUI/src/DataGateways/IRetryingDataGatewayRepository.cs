/*
 * Declares organization-scoped, cancellable create, read, update and delete for data gateways,
 * with members matching IDataGatewayRepository one for one. Here too, Delete takes a raw Guid
 * while Get takes a DataGatewayId.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ObmeDor.Core.DataGateways;
using ObmeDor.Core.Source;
using GarmeFen.Core.Security;

namespace ObmeDor.UI.DataGateways;

public interface IRetryingDataGatewayRepository
{
    IDataGateway Get(DataGatewayId gatewayId, OrganizationId organizationId, CancellationToken cancellationToken);
    IReadOnlyCollection<IDataGateway> All(OrganizationId organizationId, CancellationToken cancellationToken);
    void Create(IDataGateway gateway, OrganizationId organizationId, CancellationToken cancellationToken);
    void Update(IDataGateway gateway, OrganizationId organizationId, CancellationToken cancellationToken);
    void Delete(Guid gatewayId, OrganizationId organizationId, CancellationToken cancellationToken);
}
