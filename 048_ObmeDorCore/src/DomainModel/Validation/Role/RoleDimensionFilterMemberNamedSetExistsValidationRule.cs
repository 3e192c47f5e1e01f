/*
 * Reports an error when a named set used in a role dimension filter could not be resolved, and
 * names the filter. Validate returns null when the permission has no attribute, and otherwise true
 * exactly when a resolved set was supplied. The sibling named-set rules return null for an
 * unresolved set, so this is the one among them that flags it.
 */
using Pelvazo.Collections;
using ObmeDor.Core.Security;

namespace ObmeDor.Core.DomainModel.Validation.Role;

internal class RoleDimensionFilterMemberNamedSetExistsValidationRule : IValidationRule
{
	private ModelRoleDimensionPermissionNamedSetFilter _namedSetFilter;
	private IResolvedModelRoleDimensionPermissionNamedSetFilter _resolvedNameSet;

	public RoleDimensionFilterMemberNamedSetExistsValidationRule(IValidationContext validationContext, ModelRoleDimensionPermissionNamedSetFilter namedSetFilter, IResolvedModelRoleDimensionPermissionNamedSetFilter resolvedNameSet)
	{
		_namedSetFilter = namedSetFilter;
		_resolvedNameSet = resolvedNameSet;
		this.ValidationContext = validationContext;
	}

	public System.Enum Code
	{
		get { return ValidationCode.RoleDimensionFilterMemberNamedSetMissing; }
	}

	public IValidationContext ValidationContext { get; }

	public Severity Severity
	{
		get { return Severity.Error; }
	}

	public IStringFormatArguments MessageArguments
	{
		get { return new StringFormatArguments(_namedSetFilter.FriendlyName); }
	}

	public bool? Validate()
	{
		if (this.ValidationContext.RoleDimensionPermissions.Attribute == null)
			return null;

		return _resolvedNameSet != null;
	}
}
