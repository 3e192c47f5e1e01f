/*
 * Declares a rule set for optioned settings that receives its options through
 * ISafeLazyLabeledOptionProvider, alongside the data source, setting, context and token.
 */
using System.Collections.Generic;
using System.Threading;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSourceMetadata.Validation;

/// <summary>
/// TSetting is contravariant, so a rule set written for a base setting type can be used where a
/// more derived setting's rule set is expected.
/// </summary>
public interface IOptionedDataSourceSettingRuleSet<in TSetting> {
    IEnumerable<IValidationRule> Rules(
        IConfiguredDataSource dataSource,
        TSetting setting,
        ISafeLazyLabeledOptionProvider labeledOptions,
        ValidationContext validationContext,
        CancellationToken cancellationToken
    );
}
