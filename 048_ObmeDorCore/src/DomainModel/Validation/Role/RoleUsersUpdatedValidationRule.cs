using System;

namespace ObmeDor.Core.DomainModel.Validation.Role;

/// <summary>
/// Warns when the role's members were changed (or never resolved) since its users were last
/// updated, so the users with access are stale.
/// </summary>
internal class RoleUsersUpdatedValidationRule : IValidationRule
{
	public RoleUsersUpdatedValidationRule(IValidationContext validationContext)
	{
		this.ValidationContext = validationContext;
	}

	public Enum Code => ValidationCode.RoleUsersStale;

	public IValidationContext ValidationContext { get; }

	public Severity Severity => Severity.Warning;

	public IStringFormatArguments MessageArguments => new StringFormatArguments(ValidationContext.Role.Name);

	public bool? Validate()
	{
		var role = ValidationContext.Role;

		// A role without members has no users to update.
		if (role.Members.Count == 0)
			return null;

		return role.ResolvedMembers != null && !role.ChangedSinceLastUpdate;
	}
}
