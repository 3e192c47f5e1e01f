/*
 * Yields validation rules for one setting of a configured data source, picked out by its setting
 * key.
 */
using ObmeDor.Core.Source;

namespace ObmeDor.Core.DomainModel.Validation;

public interface IDataSourceSettingRuleSet
{
    IEnumerable<IValidationRule> Rules(
        IConfiguredDataSource dataSource,
        string settingKey,
        ValidationContext validationContext,
        CancellationToken cancellationToken
    );
}
