/*
 * Client event reporting a data gateway's id and whether it is connected. Both values are fixed at
 * construction and are read-only.
 */
using System;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Api;

namespace ObmeDor.UI.Controllers
{
    [UsedInTypeScript]
    public class DataGatewayUpdatedEvent : IClientEvent
    {
        public DataGatewayUpdatedEvent(Guid dataGatewayId, bool isConnected)
        {
            DataGatewayId = dataGatewayId;
            IsConnected = isConnected;
        }

        public Guid DataGatewayId { get; }
        public bool IsConnected { get; }
    }
}
