/*
 * Yields the cube-processing validation rules that apply to a given context.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Validation.Model
{
    public interface ICubeProcessingRuleSet
    {
        IEnumerable<IValidationRule> GetRules(IValidationContext validationContext);
    }
}
