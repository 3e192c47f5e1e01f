/*
 * Builds three rules for one role member. They all read a copy of the context that carries that
 * member. Two of them share Resolution, which looks up the member's entry among the role's
 * resolved members by Id. Until the role has been resolved, both of those rules return null. The
 * users rule also stays null when the member itself cannot be resolved, so one failing member
 * never gives both errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Security;

namespace ObmeDor.Core.DomainModel.Validation.Role;

/// <summary>
/// Builds the validation rules for one role member: its provider must be available, the member
/// must resolve, and all its users must resolve.
/// </summary>
public class RoleMemberRuleSet
{
	public IEnumerable<IValidationRule> GetRules(ValidationContext context, ModelRoleMember member, IReadOnlyList<ProviderId> providers)
	{
		// The `with` expression makes a new context carrying this member and leaves the caller's
		// context unchanged for the next member.
		var memberContext = context with { RoleMember = member };

		yield return new RoleMemberProviderIsAvailableValidationRule(memberContext, providers);
		yield return new RoleMemberIsResolvableValidationRule(memberContext);
		yield return new RoleMemberUsersAreResolvableValidationRule(memberContext);
	}

	/// <summary>
	/// The member's last resolution, or null when the role's members were not resolved yet.
	/// </summary>
	internal static ResolvedModelRoleMember? Resolution(IValidationContext context)
	{
		// The result is null either when ResolvedMembers is null or when no resolved entry has
		// this member's Id; otherwise it is the first match.
		return context.Role.ResolvedMembers?.ResolvedMembers.FirstOrDefault(r => r.Member.Id == context.RoleMember.Id);
	}
}

internal class RoleMemberProviderIsAvailableValidationRule : IValidationRule
{
	private readonly IReadOnlyList<ProviderId> _providers;

	public RoleMemberProviderIsAvailableValidationRule(IValidationContext validationContext, IReadOnlyList<ProviderId> providers)
	{
		_providers = providers;
		ValidationContext = validationContext;
	}

	public Enum Code => ValidationCode.RoleMemberProviderIsUnavailable;

	public IValidationContext ValidationContext { get; }

	public Severity Severity => Severity.Error;

	/// <summary>
	/// The second argument is null when the member has no Provider.
	/// </summary>
	public IStringFormatArguments MessageArguments =>
		new StringFormatArguments(ValidationContext.RoleMember.FriendlyName, ValidationContext.RoleMember.Provider?.ToString());

	/// <summary>
	/// The rule passes when the member's provider equals one of the listed providers. An empty list
	/// makes every member fail.
	/// </summary>
	public bool? Validate() => _providers.Contains(ValidationContext.RoleMember.Provider);
}

internal class RoleMemberIsResolvableValidationRule : IValidationRule
{
	public RoleMemberIsResolvableValidationRule(IValidationContext validationContext)
	{
		ValidationContext = validationContext;
	}

	public Enum Code => ValidationCode.RoleMemberIsUnresolvable;

	public IValidationContext ValidationContext { get; }

	public Severity Severity => Severity.Error;

	public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.RoleMember.FriendlyName);

	/// <summary>
	/// Null (not applicable) until the member has been resolved.
	/// </summary>
	public bool? Validate() => RoleMemberRuleSet.Resolution(ValidationContext)?.CanResolve;
}

internal class RoleMemberUsersAreResolvableValidationRule : IValidationRule
{
	public RoleMemberUsersAreResolvableValidationRule(IValidationContext validationContext)
	{
		ValidationContext = validationContext;
	}

	public Enum Code => ValidationCode.RoleMemberHasUnresolvableUsers;

	public IValidationContext ValidationContext { get; }

	/// <summary>
	/// Unlike the other two member rules, this one is only a warning.
	/// </summary>
	public Severity Severity => Severity.Warning;

	public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.RoleMember.FriendlyName);

	public bool? Validate()
	{
		var resolution = RoleMemberRuleSet.Resolution(ValidationContext);

		// An unresolved member is reported by RoleMemberIsResolvableValidationRule.
		if (resolution == null || !resolution.CanResolve)
			return null;

		// If the resolution result is empty, All returns true, so a member without users passes.
		return resolution.ResolutionResult.All(r => r.CanResolve());
	}
}
