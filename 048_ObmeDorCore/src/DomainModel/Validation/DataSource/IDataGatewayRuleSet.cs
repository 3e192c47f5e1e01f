using System.Collections.Generic;
using GarmeFen.Core.Security;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Validation.DataSource
{
    /// <summary>
    ///     Defines rules applicable to data sources needing a gateway.
    /// </summary>
    public interface IDataGatewayRuleSet
    {
        /// <summary>
        /// The organization identifier and the offline setting are passed in because gateway checks
        /// depend on both, not only on the data source.
        /// </summary>
        IEnumerable<IValidationRule> GetRules(
            IValidationContext validationContext, IConfiguredDataSource dataSource, IAllowOfflineDataSources allowOfflineDataSources, OrganizationId organizationId);
    }
}
