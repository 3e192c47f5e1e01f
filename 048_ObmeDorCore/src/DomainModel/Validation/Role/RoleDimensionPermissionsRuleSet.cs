/*
 * Builds the validation rules for one role's dimension permissions. It copies the incoming context
 * with those permissions attached and fetches all cube dimensions once. It then yields four rules
 * that share that dimension list, followed by the filter-member rule set's rules for each filter
 * member. Because the sequence is lazy, nothing runs, including the dimension fetch, until a
 * caller enumerates it.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.Security;
using ObmeDor.CubeModel;

namespace ObmeDor.Core.DomainModel.Validation.Role
{
    public class RoleDimensionPermissionsRuleSet
    {
        private readonly IRoleCubeObjectsProvider _roleCubeObjectsProvider;
        private readonly RoleDimensionFilterMemberRuleSet _roleDimensionFilterMemberRuleSet;
        private readonly IModelCubeDimensionsProvider _cubeDimensionsProvider;

        public RoleDimensionPermissionsRuleSet(
            IRoleCubeObjectsProvider roleCubeObjectsProvider,
            RoleDimensionFilterMemberRuleSet roleDimensionFilterMemberRuleSet,
            IModelCubeDimensionsProvider cubeDimensionsProvider)
        {
            _roleCubeObjectsProvider = roleCubeObjectsProvider;
            _roleDimensionFilterMemberRuleSet = roleDimensionFilterMemberRuleSet;
            _cubeDimensionsProvider = cubeDimensionsProvider;
        }

        public IEnumerable<IValidationRule> GetRules(ValidationContext validationContext, IModelRoleDimensionPermissions roleDimensionPermissions)
        {
            // The with expression creates a copy of the record, so the caller's context is
            // untouched and every rule yielded below receives the copy holding these permissions.
            validationContext = validationContext with
            {
                RoleDimensionPermissions = roleDimensionPermissions
            };

            IReadOnlyList<CubeDimension> cubeDimensions = _cubeDimensionsProvider.AllCubeDimensions();

            yield return new RoleDimensionInCubeValidationRule(validationContext, cubeDimensions);

            yield return new RoleDimensionAttributeInCubeValidationRule(validationContext, cubeDimensions);

            yield return new RoleDimensionParentChildKeyAttributeFilterValidationRule(validationContext, cubeDimensions);

            yield return new RoleDimensionInRoleSchemaValidationRule(validationContext, _roleCubeObjectsProvider, cubeDimensions);

            foreach (IValidationRule rule in FilterMemberRules(validationContext))
            {
                yield return rule;
            }
        }

        private IEnumerable<IValidationRule> FilterMemberRules(IValidationContext validationContext)
        {
            // Reads the filter members from the copied context; each member's rules follow in
            // member order, and an empty member list adds no rules.
            return ((IEnumerable<IModelRoleDimensionPermissionFilter>)validationContext.RoleDimensionPermissions.FilterMembers)
                .SelectMany(m => _roleDimensionFilterMemberRuleSet.GetRules(validationContext, m));
        }
    }
}
