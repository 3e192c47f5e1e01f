/*
 * Wraps another gateway repository and runs each of its calls through one retry strategy built in
 * the constructor, so transient data-access failures are retried before they reach the caller.
 */
using Pelvazo.Utilities;
namespace ObmeDor.UI.DataGateways
{
    using System;
    using System.Collections.Generic;
    using System.Data.Linq;
    using System.Data.SqlClient;
    using Core.DataGateways;
    using Core.Source;
    using GarmeFen.Core.Persistence.Sql;
    using Utilities;

    public class RetryingGlobalDataGatewayRepository : IGlobalDataGatewayRepository
    {
        private const int DeadlockVictimSqlNumber = 1205;

        private readonly IGlobalDataGatewayRepository _innerGatewayRepository;
        private readonly IRetryStrategy _retryStrategy;

        public RetryingGlobalDataGatewayRepository(IGlobalDataGatewayRepository inner, IDelayer delayer)
        {
            _innerGatewayRepository = inner;
            // Read the strategy from the inside out. It retries on ChangeConflictException, on
            // PossibleZombieTransactionException, or on a SqlException whose Number is 1205, the
            // deadlock victim code. It waits 500 ms through the injected delayer between attempts,
            // and it stops retrying once the limit of 3 passed to GiveUpAfter is reached.
            _retryStrategy = Configure.GiveUpAfter(
                Configure.Delay(
                    Configure.On<ChangeConflictException, PossibleZombieTransactionException>(
                        Configure.When(
                            Configure.Retry,
                            e => e.IfIs(
                                (SqlException ex) => ex.Number == DeadlockVictimSqlNumber))),
                    TimeSpan.FromMilliseconds(500),
                    delayer),
                3);
        }

        public IDataGateway Get(DataGatewayId gatewayId)
        {
            // The cancellation token handed in by Run is not passed to the inner calls, so an
            // attempt already running is not cancelled through it.
            return Configure.Run(_retryStrategy, ct => _innerGatewayRepository.Get(gatewayId));
        }

        public IReadOnlyCollection<IDataGateway> All()
        {
            return Configure.Run(_retryStrategy, ct => _innerGatewayRepository.All());
        }

        public void Update(IDataGateway gateway)
        {
            Configure.Run(_retryStrategy, ct => _innerGatewayRepository.Update(gateway));
        }
    }
}
