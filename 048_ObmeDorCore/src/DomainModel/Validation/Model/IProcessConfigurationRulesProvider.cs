/*
 * Yields the validation rules for one ProcessConfiguration, evaluated within the given validation
 * context, so each configuration needs its own call.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Validation.Model
{
    public interface IProcessConfigurationRulesProvider
    {
        IEnumerable<IValidationRule> GetRules(ValidationContext validationContext,
                                              ProcessConfiguration processConfiguration);
    }
}
