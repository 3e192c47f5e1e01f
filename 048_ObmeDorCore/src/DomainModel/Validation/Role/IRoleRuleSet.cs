/*
 * Yields validation rules for one model role; callers also pass hasCube, so the rules chosen can
 * depend on whether a cube exists.
 */
using System.Collections.Generic;
using ObmeDor.Core.Security;

namespace ObmeDor.Core.DomainModel.Validation.Role
{
    public interface IRoleRuleSet
    {
        IEnumerable<IValidationRule> GetRules(ValidationContext validationContext,
                                              IModelRole role, 
                                              bool hasCube);
    }
}
