/*
 * Builds the three checks for a role dimension filter that points at a named set. It resolves the
 * referenced named set once, then gives the filter and the resolved set to each check.
 */
using ObmeDor.Core.Security;

namespace ObmeDor.Core.DomainModel.Validation.Role;

public class RoleDimensionNamedSetMemberFilterRuleSet
{
    private readonly IModelRoleDimensionPermissionNamedSetFilterResolver _namedSetResolver;

    public RoleDimensionNamedSetMemberFilterRuleSet(IModelRoleDimensionPermissionNamedSetFilterResolver namedSetResolver)
    {
        _namedSetResolver = namedSetResolver;
    }

    public IEnumerable<IValidationRule> GetRules(IValidationContext validationContext, ModelRoleDimensionPermissionNamedSetFilter namedSetFilter)
    {
        // The method is an iterator, so this resolve runs only when the rules are first enumerated
        // and runs again on each new enumeration; all three rules share the result.
        var resolvedNamedSet = _namedSetResolver.Resolve(namedSetFilter.NamedSetReference);

        // Rules come out in this order: named set exists, singular dimensionality, then
        // connection.
        yield return new RoleDimensionFilterMemberNamedSetExistsValidationRule(validationContext, namedSetFilter, resolvedNamedSet);
        yield return new RoleDimensionFilterMemberNamedSetDimensionalitySingularValidationRule(validationContext, namedSetFilter, resolvedNamedSet);
        yield return new RoleDimensionFilterMemberNamedSetHasConnectionValidationRule(validationContext, namedSetFilter, resolvedNamedSet);
    }
}
