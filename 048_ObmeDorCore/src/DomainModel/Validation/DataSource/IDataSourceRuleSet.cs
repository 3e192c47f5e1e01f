/*
 * Returns the validation rules for one configured data source, taking a cancellation token that
 * callers can use to abandon the request.
 */
using System.Collections.Generic;
using System.Threading;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Validation.DataSource
{
    /// <summary>
    ///     Defines rules applicable to data sources.
    /// </summary>
    public interface IDataSourceRuleSet
    {
        IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IConfiguredDataSource dataSource, CancellationToken cancellationToken);
    }
}
