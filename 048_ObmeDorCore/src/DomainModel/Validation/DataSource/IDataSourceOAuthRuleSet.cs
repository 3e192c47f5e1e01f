using System.Collections.Generic;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Validation.DataSource
{
    /// <summary>
    ///     Defines rules applicable to data sources that require OAuth 2.0.
    /// </summary>
    public interface IDataSourceOAuthRuleSet
    {
        /// <summary>
        /// Returns rules for a single configured data source that requires OAuth 2.0.
        /// </summary>
        IEnumerable<IValidationRule> GetRules(IValidationContext validationContext, IConfiguredDataSource dataSource);
    }
}
