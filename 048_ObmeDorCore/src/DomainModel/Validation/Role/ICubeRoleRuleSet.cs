/*
 * Yields cube validation rules for one model role within a validation context.
 */
using System.Collections.Generic;
using ObmeDor.Core.Security;

namespace ObmeDor.Core.DomainModel.Validation.Role
{
    public interface ICubeRoleRuleSet
    {
        IEnumerable<IValidationRule> GetRules(ValidationContext validationContext,
                                              IModelRole role);
    }
}
