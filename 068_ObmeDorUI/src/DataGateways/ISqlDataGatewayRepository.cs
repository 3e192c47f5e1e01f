/*
 * Declares organization-scoped create, read, update and delete for data gateways with no
 * CancellationToken on any member; Delete takes a raw Guid.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DataGateways;
using ObmeDor.Core.Source;
using GarmeFen.Core.Security;

namespace ObmeDor.UI.DataGateways;

public interface ISqlDataGatewayRepository
{
    IDataGateway Get(DataGatewayId gatewayId, OrganizationId organizationId);
    IReadOnlyCollection<IDataGateway> All(OrganizationId organizationId);
    void Create(IDataGateway gateway, OrganizationId organizationId);
    void Update(IDataGateway gateway, OrganizationId organizationId);
    void Delete(Guid gatewayId, OrganizationId organizationId);
}
