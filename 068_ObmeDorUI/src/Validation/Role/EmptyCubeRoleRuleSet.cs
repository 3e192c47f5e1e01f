using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Role;
using ObmeDor.Core.Security;

namespace ObmeDor.UI.Validation.Role
{
    /// <summary>
    /// Represents a cube role with no cube rules.
    /// </summary>
    public class EmptyCubeRoleRuleSet : ICubeRoleRuleSet
    {
        #region ICubeRoleRuleSet Members
        /// <summary>
        /// Gets the rules for this rule set.
        /// </summary>
        /// <returns>The rules for this rule set.</returns>
        public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IModelRole role)
        {
            // Returning an empty sequence means validation of a role finds no cube rule
            // violations, whatever the context or role passed in.
            return Enumerable.Empty<IValidationRule>();
        }
        #endregion
    }
}
