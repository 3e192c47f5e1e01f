/*
 * Assembles every validation rule for one warehouse role. It copies the shared context with this
 * role set, then yields four role-level checks, then the rules for each role member, then the
 * permission rules. Rule sets and providers come in through the constructor, and member and
 * permission rules come from their own rule sets.
 */
using ObmeDor.Core.DomainModel.Validation.Model;
using ObmeDor.Core.Security;

namespace ObmeDor.Core.DomainModel.Validation.Role;

public class WarehouseRoleRuleSet
{
    private readonly IProviderIdsProvider _providerIdsProvider;
    private readonly IIsLicensedForReportingFeatureJudge _isLicensedForReportingFeatureJudge;
    private readonly RoleMemberRuleSet _roleMemberRuleSet;
    private readonly IModelNameCheckerFactory _nameCheckerFactory;
    private readonly RolePermissionsRuleSet _rolePermissionsRuleSet;

    public WarehouseRoleRuleSet(IProviderIdsProvider providerIdsProvider, IIsLicensedForReportingFeatureJudge isLicensedForReportingFeatureJudge, RoleMemberRuleSet roleMemberRuleSet, IModelNameCheckerFactory nameCheckerFactory, RolePermissionsRuleSet rolePermissionsRuleSet)
    {
        _providerIdsProvider = providerIdsProvider;
        _isLicensedForReportingFeatureJudge = isLicensedForReportingFeatureJudge;
        _roleMemberRuleSet = roleMemberRuleSet;
        _nameCheckerFactory = nameCheckerFactory;
        _rolePermissionsRuleSet = rolePermissionsRuleSet;
    }


    public IEnumerable<IValidationRule> GetRules(ValidationContext context, IModelRole role)
    {
        // A `with` expression makes a copy, so the caller's context keeps its own Role, and every
        // rule below sees this role.
        var roleContext = context with { Role = role };

        yield return new RoleUsersUpdatedValidationRule(roleContext);
        yield return new RoleLicensedForAllMemberAccessRule(roleContext, _isLicensedForReportingFeatureJudge);
        yield return new RoleSqlUserNameValidationRule(roleContext, role.WarehouseOptions, _nameCheckerFactory);
        yield return new RoleSqlUserPasswordComplexityValidationRule(roleContext, role.WarehouseOptions);


        // Since GetRules is an iterator, member rules are built only after the four rules above
        // have been enumerated.
        foreach (var roleRule in MemberRules(roleContext, role))
            yield return roleRule;

        foreach (var roleRule in PermissionsRules(roleContext, role))
            yield return roleRule;
    }

    private IEnumerable<IValidationRule> MemberRules(ValidationContext validationContext, IModelRole role)
    {
        // Provider IDs are fetched once per call, and that same list is shared with the rules of
        // every member.
        IReadOnlyList<ProviderId> providers = _providerIdsProvider.ProviderIds();
        
        // A role with no members adds no member rules here, and SelectMany builds each member's
        // rules lazily.
        return role.Members.SelectMany(m => _roleMemberRuleSet.GetRules(validationContext, m, providers));
    }

    private IEnumerable<IValidationRule> PermissionsRules(ValidationContext validationContext, IModelRole modelRole)
    {
        // Permission rules come after all member rules and use the same role-scoped context.
        return _rolePermissionsRuleSet.GetRules(validationContext, modelRole);


    }
}
