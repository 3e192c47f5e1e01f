/*
 * Repository decorator that hands all storage to the retrying repository and announces writes.
 * Reads pass straight through. Create and Delete broadcast a client event and raise a server-side
 * gateway event, while Update only broadcasts and includes the connection flag. Each notification
 * comes after the inner call, so a write that still throws after its retries sends nothing.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Security;
using ObmeDor.Core.DataGateways;
using ObmeDor.Core.Source;
using ObmeDor.UI.Controllers;
using Pelvazo.Web.Core;

namespace ObmeDor.UI.DataGateways {
	[SingleInstance(As = new[] {typeof(IDataGatewayRepository)})]
	public class MessagingDataGatewayRepository : IDataGatewayRepository {
		private IRetryingDataGatewayRepository inner;
		private IClientMessageSender messageSender;
		private IDataGatewayEvents dataGatewayEvents;

		public MessagingDataGatewayRepository(IRetryingDataGatewayRepository innerDataGatewayRepository, IClientMessageSender messageSender, IDataGatewayEvents dataGatewayEvents) {
			inner = innerDataGatewayRepository;
			this.messageSender = messageSender;
			this.dataGatewayEvents = dataGatewayEvents;
		}

		public IDataGateway Get(DataGatewayId gatewayId, OrganizationId organizationId, CancellationToken cancellationToken)
			=> inner.Get(gatewayId, organizationId, cancellationToken);

		public IReadOnlyCollection<IDataGateway> All(OrganizationId organizationId, CancellationToken cancellationToken)
			=> inner.All(organizationId, cancellationToken);

		public void Create(IDataGateway gateway, OrganizationId organizationId, CancellationToken cancellationToken) {
			inner.Create(gateway, organizationId, cancellationToken);

			// The broadcast goes out before the server-side event. If the broadcast throws, the
			// event is not raised even though the row is already stored.
			messageSender.Broadcast(new DataGatewayCreatedEvent(gateway.Id));
			dataGatewayEvents.DataGatewayCreated(gateway.Id);
		}

		public void Update(IDataGateway gateway, OrganizationId organizationId, CancellationToken cancellationToken) {
			inner.Update(gateway, organizationId, cancellationToken);

			messageSender.Broadcast(new DataGatewayUpdatedEvent(gateway.Id, gateway.IsConnected));
		}

		public void Delete(Guid gatewayId, OrganizationId organizationId, CancellationToken cancellationToken) {
			inner.Delete(gatewayId, organizationId, cancellationToken);

			// These notifications are sent even when no matching row existed, because the SQL
			// layer returns quietly in that case.
			messageSender.Broadcast(new DataGatewayDeletedEvent(gatewayId));
			dataGatewayEvents.DataGatewayDeleted(new DataGatewayId(gatewayId));
		}
	}
}
