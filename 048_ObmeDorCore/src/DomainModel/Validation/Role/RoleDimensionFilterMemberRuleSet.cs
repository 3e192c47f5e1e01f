/*
 * Chooses the validation rules for one role dimension permission filter by its kind. A cube member
 * filter gets no rules here, while a named-set filter is handed to the named-set rule set.
 */
using ObmeDor.Core.Security;

namespace ObmeDor.Core.DomainModel.Validation.Role;

public class RoleDimensionFilterMemberRuleSet
{
    private readonly RoleDimensionNamedSetMemberFilterRuleSet _roleDimensionNamedSetMemberFilterRuleSet;

    public RoleDimensionFilterMemberRuleSet(RoleDimensionNamedSetMemberFilterRuleSet roleDimensionNamedSetMemberFilterRuleSet)
    {
        _roleDimensionNamedSetMemberFilterRuleSet = roleDimensionNamedSetMemberFilterRuleSet;
    }

    public IEnumerable<IValidationRule> GetRules(IValidationContext validationContext, IModelRoleDimensionPermissionFilter filterMember)
    {
        // Match runs exactly one branch for the filter's kind, so only named-set filters produce
        // rules.
        return filterMember.Match<IEnumerable<IValidationRule>>(
            cubeMember  => Enumerable.Empty<IValidationRule>(),
            namedSet    => _roleDimensionNamedSetMemberFilterRuleSet.GetRules(validationContext, namedSet));

    }
}
