/*
 * Stores data gateways in SQL through LINQ to SQL. Every lookup matches the organization as well
 * as the gateway id. Each method opens a new context and disposes it on return. The injected
 * converter turns rows into domain objects and writes domain changes back onto rows.
 */
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence.Sql;
using GarmeFen.Core.Security;
using ObmeDor.Core.DataGateways;
using ObmeDor.Core.Source;
using DataGateway = GarmeFen.Core.Persistence.Sql.DataGateway;

namespace ObmeDor.UI.DataGateways {
	[SingleInstance(As = new[] {typeof(ISqlDataGatewayRepository)})]
	public class SqlDataGatewayRepository : ISqlDataGatewayRepository {
		private ZentaRelConnector sqlConnector;
		private IDataGatewayConverter gatewayConverter;


		public SqlDataGatewayRepository(ZentaRelConnector sqlConnector, IDataGatewayConverter gatewayConverter) {
			this.sqlConnector = sqlConnector;
			this.gatewayConverter = gatewayConverter;
		}

		public IDataGateway Get(DataGatewayId gatewayId, OrganizationId organizationId) {
			using(var context = sqlConnector.FetchContext()) {
				// Conversion happens inside the using block. If no gateway matches, the result is
				// null.
				return context.DataGateways.Where(g => g.OrganizationId == organizationId.Value && g.Id == gatewayId.Value)
					.Select(sqlGateway => gatewayConverter.ToDomainModel(sqlGateway))
					.FirstOrDefault();
			}
		}

		public IReadOnlyCollection<IDataGateway> All(OrganizationId organizationId) {
			using(var context = sqlConnector.FetchContext()) {
				// ToList reads the results before the context is disposed. A lazy query returned
				// from here would be enumerated only after the context closed.
				return context.DataGateways.Where(g => g.OrganizationId == organizationId.Value)
					.Select(sqlGateway => gatewayConverter.ToDomainModel(sqlGateway))
					.ToList();
			}
		}

		public void Create(IDataGateway gateway, OrganizationId organizationId) {
			using(var context = sqlConnector.FetchContext()) {
				var sqlGateway = new DataGateway {
					Id = gateway.Id,
					OrganizationId = organizationId,
					Name = gateway.Name,
					Token = gateway.Token,
					UpgradeCode = gateway.UpgradeCode
				};

				// The converter fills the remaining columns after the key fields set above.
				gatewayConverter.UpdateSerializationModel(sqlGateway, gateway);

				context.DataGateways.InsertOnSubmit(sqlGateway);

				context.SubmitChanges();
			}
		}

		// The stored row is found as Get finds it and the converter writes the gateway's changeable
		// fields onto it; conflicts are left to the retry layer, as for Delete.
		public void Update(IDataGateway gateway, OrganizationId organizationId) {
			using(var context = sqlConnector.FetchContext()) {
				// Single throws if no row matches, unlike Get and Delete, which both accept a
				// missing gateway.
				var sqlGateway = context.DataGateways.Single(g => g.OrganizationId == organizationId.Value && g.Id == gateway.Id.Value);

				gatewayConverter.UpdateSerializationModel(sqlGateway, gateway);

				// ContinueOnConflict attempts every change and then reports all conflicts together
				// as a ChangeConflictException, which the retrying layer retries.
				context.SubmitChanges(ConflictMode.ContinueOnConflict);
			}
		}

		public void Delete(System.Guid gatewayId, OrganizationId organizationId) {
			using(var context = sqlConnector.FetchContext()) {
				var sqlGateway = context.DataGateways.FirstOrDefault(g => g.OrganizationId == organizationId.Value && g.Id == gatewayId);
				// Deleting a gateway that is not there does nothing instead of failing.
				if(sqlGateway == null) {
					return;
				}

				context.DataGateways.DeleteOnSubmit(sqlGateway);

				context.SubmitChanges(ConflictMode.ContinueOnConflict);
			}
		}
	}
}
