/*
 * Returns the validation rules for a date settings loader within a given validation context.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Validation.Loader
{
    public interface IFromDateSettingsLoaderRuleSet
    {
        IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IFromDateSettingsLoader loader);
    }
}
