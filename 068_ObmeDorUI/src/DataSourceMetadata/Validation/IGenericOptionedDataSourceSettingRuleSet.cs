/*
 * Declares a generic entry point that yields validation rules for an optioned setting by pairing
 * the setting with a rule set typed on that setting.
 */
using System.Collections.Generic;
using System.Threading;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Source;

namespace ObmeDor.UI.DataSourceMetadata.Validation;

public interface IGenericOptionedDataSourceSettingRuleSet {
    /// <summary>
    /// TOption appears only in the constraint, and C# does not infer type arguments from
    /// constraints. Callers must therefore name both TOption and TSetting explicitly.
    /// </summary>
    IEnumerable<IValidationRule> Rules<TOption, TSetting>(
        IConfiguredDataSource dataSource,
        TSetting setting,
        IOptionedDataSourceSettingRuleSet<TSetting> ruleSet,
        ValidationContext validationContext,
        CancellationToken cancellationToken
    ) where TSetting : IOptionedDataSourceSettingMetadata<TOption>;
}
