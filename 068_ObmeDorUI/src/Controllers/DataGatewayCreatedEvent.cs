/*
 * Client event carrying the id of a newly created data gateway, marked for use from TypeScript.
 */
using System;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Api;

namespace ObmeDor.UI.Controllers
{
    [UsedInTypeScript]
    public class DataGatewayCreatedEvent : IClientEvent
    {
        public DataGatewayCreatedEvent(Guid dataGatewayId)
        {
            DataGatewayId = dataGatewayId;
        }

        public Guid DataGatewayId { get; private set; }
    }
}
