/*
 * Wraps every SQL repository call in one retry policy. The policy covers change conflicts,
 * possible zombie transactions and SqlException number 1205, SQL Server's deadlock-victim error.
 * Between attempts it waits 500 ms through the injected delayer, it gives up after a count of 3,
 * and it stops when the token is cancelled. The policy is built anew on each call, so it is tied
 * to that call's token.
 */
using System;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence.Sql;
using GarmeFen.Core.Security;
using ObmeDor.Core.DataGateways;
using ObmeDor.Core.Source;
using Pelvazo.Utilities;
using IRetryStrategy = Pelvazo.Utilities.IRetryStrategy;

namespace ObmeDor.UI.DataGateways {
	[SingleInstance(As = new[] {typeof(IRetryingDataGatewayRepository)})]
	public class RetryingDataGatewayRepository : IRetryingDataGatewayRepository {
		private ISqlDataGatewayRepository inner;
		private IDelayer delayer;
		private const int DeadlockVictimSqlNumber = 1205;

		public RetryingDataGatewayRepository(ISqlDataGatewayRepository inner, IDelayer delayer) {
			this.inner = inner;
			this.delayer = delayer;
		}

		public IDataGateway Get(DataGatewayId gatewayId, OrganizationId organizationId, System.Threading.CancellationToken cancellationToken)
			=> Configure.Run(Retry(cancellationToken), ct => inner.Get(gatewayId, organizationId));

		public System.Collections.Generic.IReadOnlyCollection<IDataGateway> All(OrganizationId organizationId, System.Threading.CancellationToken cancellationToken)
			=> Configure.Run(Retry(cancellationToken), ct => inner.All(organizationId));

		public void Create(IDataGateway gateway, OrganizationId organizationId, System.Threading.CancellationToken cancellationToken)
			=> Configure.Run(Retry(cancellationToken), ct => inner.Create(gateway, organizationId));

		public void Update(IDataGateway gateway, OrganizationId organizationId, System.Threading.CancellationToken cancellationToken) 
			=> Configure.Run(Retry(cancellationToken), ct => inner.Update(gateway, organizationId));

		public void Delete(System.Guid gatewayId, OrganizationId organizationId, System.Threading.CancellationToken cancellationToken)
			=> Configure.Run(Retry(cancellationToken), ct => inner.Delete(gatewayId, organizationId));

		// Layers from inner to outer: which exceptions are retried, a 500 ms delay, a limit of 3,
		// and cancellation on the token.
		private IRetryStrategy Retry(System.Threading.CancellationToken cancellationToken)
			=> Configure.CancelOn(
				Configure.GiveUpAfter(
					Configure.Delay(
						Configure.On<ChangeConflictException, PossibleZombieTransactionException>(
							Configure.When(Configure.Retry, e => e.IfIs<SqlException>(sqle => sqle.Number == DeadlockVictimSqlNumber))),
						TimeSpan.FromMilliseconds(500), delayer),
					3),
				cancellationToken);
	}
}
