/*
 * Supplies the validation rules that a configured data source must pass for its data gateway: the
 * gateway exists, its version is compatible, and it is connected. Every rule receives the
 * validation context, the data source, the gateway repository and the organization. The
 * compatibility rule also gets the version checker, and the connected rule gets the setting that
 * allows offline data sources.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Security;
using ObmeDor.Core.DataGateways;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.DataSource;
using ObmeDor.Core.Source;
using ObmeDor.UI.Validation.DataGateway;

namespace ObmeDor.UI.DataGateways {
	[SingleInstance(As = new[] {typeof(IDataGatewayRuleSet)})]
	public class DataGatewayRuleSet : IDataGatewayRuleSet {
		private IDataGatewayRepository dataGatewayRepository;
		private IDataGatewayVersionStatusChecker dataGatewayVersionStatusChecker;

		public DataGatewayRuleSet(IDataGatewayRepository dataGatewayRepository, IDataGatewayVersionStatusChecker dataGatewayVersionStatusChecker) {
			this.dataGatewayRepository = dataGatewayRepository;
			this.dataGatewayVersionStatusChecker = dataGatewayVersionStatusChecker;
		}

		// The rules come from an iterator, so each one is built only when the caller enumerates to
		// it, and always in this order.
		public IEnumerable<IValidationRule> GetRules(IValidationContext validationContext, IConfiguredDataSource dataSource, IAllowOfflineDataSources allowOfflineDataSources, OrganizationId organizationId) {

			yield return new DataGatewayExistsValidationRule(validationContext, dataSource, dataGatewayRepository, organizationId);

			yield return new DataGatewayCompatibleValidationRule(validationContext, dataSource, dataGatewayRepository, dataGatewayVersionStatusChecker, organizationId);

			yield return new DataGatewayConnectedValidationRule(validationContext, dataSource, dataGatewayRepository, allowOfflineDataSources, organizationId);
		}
	}
}
