/*
 * Yields the full set of metadata validation rules for a configured data source within a
 * validation context.
 */
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Validation;

public interface IDataSourceMetadataFullRuleSet
{
    IEnumerable<IValidationRule> Rules(
        IConfiguredDataSource dataSourceClient,
        ValidationContext validationContext,
        CancellationToken cancellationToken
    );
}
