/*
 * Wraps another gateway repository so that reads pass straight through and each successful update
 * is announced to clients through the message sender.
 */
using Pelvazo.Web.Core;
namespace ObmeDor.UI.DataGateways
{
    using System;
    using System.Collections.Generic;
    using Controllers;
    using Core.DataGateways;
    using Core.Source;
    using Web.Core;

    public class MessagingGlobalDataGatewayRepository : IGlobalDataGatewayRepository
    {
        private IGlobalDataGatewayRepository _innerGatewayRepository;
        private readonly IClientMessageSender _messageSender;

        public MessagingGlobalDataGatewayRepository(IGlobalDataGatewayRepository innerDataGatewayRepository, IClientMessageSender messageSender)
        {
            _innerGatewayRepository = innerDataGatewayRepository;
            _messageSender = messageSender;
        }

        public IDataGateway Get(DataGatewayId gatewayId)
        {
            return this._innerGatewayRepository.Get(gatewayId);
        }

        public IReadOnlyCollection<IDataGateway> All()
        {
            return this._innerGatewayRepository.All();
        }

        /// <summary>
        /// The inner update runs first, so if it throws, the broadcast is skipped and clients only
        /// hear of changes the inner repository accepted.
        /// </summary>
        public void Update(IDataGateway gateway)
        {
            this._innerGatewayRepository.Update(gateway);
            // The event carries only the gateway id, cast to Guid, and its connection flag, not
            // the whole gateway.
            this._messageSender.Broadcast(new DataGatewayUpdatedEvent((Guid)gateway.Id, gateway.IsConnected));
        }
    }
}
