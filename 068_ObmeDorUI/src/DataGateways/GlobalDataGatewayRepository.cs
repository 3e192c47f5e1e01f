/*
 * Wraps the SQL gateway repository in a retry strategy and tells clients when a gateway is
 * updated. Every call runs through RetryStrategy with the caller's cancellation token. Update
 * broadcasts a DataGatewayUpdatedEvent with the id and connection flag only after the write
 * returns, so a write that still fails after its retries throws and nothing is broadcast.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Threading;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence.Sql;
using ObmeDor.Core.DataGateways;
using ObmeDor.Core.Source;
using ObmeDor.UI.Controllers;
using Pelvazo.Utilities;
using Pelvazo.Web.Core;

namespace ObmeDor.UI.DataGateways
{
    [SingleInstance(As = new[] {typeof(IGlobalDataGatewayRepository)})]
    public class GlobalDataGatewayRepository : IGlobalDataGatewayRepository
    {
        private ISqlGlobalDataGatewayRepository _sqlGatewayRepository;
        private IClientMessageSender _messageSender;
        private IDelayer _delayer;

        public GlobalDataGatewayRepository(ISqlGlobalDataGatewayRepository sqlGatewayRepository,
            IClientMessageSender messageSender, IDelayer delayer)
        {
            _sqlGatewayRepository = sqlGatewayRepository;
            _messageSender = messageSender;
            _delayer = delayer;
        }

        // A new strategy is built on each access, so every call starts with its own give-up count
        // of 3 and a 500 ms delay between tries. The filter names ChangeConflictException and
        // PossibleZombieTransactionException, and adds a check for a SqlException numbered 1205.
        private IRetryStrategy RetryStrategy => Configure.GiveUpAfter(Configure.Delay(
                Configure.On<ChangeConflictException, PossibleZombieTransactionException>(Configure.When(Configure.Retry,
                    e => e.IfIs<SqlException>(ex => ex.Number == 1205))),
                TimeSpan.FromMilliseconds(500), _delayer), 3);
        public IDataGateway Get(DataGatewayId gatewayId, CancellationToken cancellationToken)
        {
            return Configure.Run(Configure.CancelOn(RetryStrategy, cancellationToken), _ => _sqlGatewayRepository.Get(gatewayId));
        }

        public IReadOnlyCollection<IDataGateway> All(CancellationToken cancellationToken)
        {
            return Configure.Run(Configure.CancelOn(RetryStrategy, cancellationToken), _ => _sqlGatewayRepository.All());
        }

        public void Update(IDataGateway gateway, CancellationToken cancellationToken)
        {
            Configure.Run(Configure.CancelOn(RetryStrategy, cancellationToken), _ =>
            {
                _sqlGatewayRepository.Update(gateway);
            });

            _messageSender.Broadcast(new DataGatewayUpdatedEvent(gateway.Id.Value, gateway.IsConnected));
        }
    }
}
