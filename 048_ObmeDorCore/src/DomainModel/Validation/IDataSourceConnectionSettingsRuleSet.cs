/*
 * Yields validation rules for a configured data source's connection settings, tied to a context
 * and a cancellation token.
 */
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Validation;

public interface IDataSourceConnectionSettingsRuleSet
{
    IEnumerable<IValidationRule> Rules(
        IConfiguredDataSource dataSource,
        ValidationContext validationContext,
        CancellationToken cancellationToken
    );
}
