/*
 * Yields model-processing validation rules and takes the concrete ValidationContext, not
 * IValidationContext.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Validation.Model
{
    public interface IModelProcessingRuleSet
    {
        IEnumerable<IValidationRule> GetRules(ValidationContext validationContext);
    }
}
