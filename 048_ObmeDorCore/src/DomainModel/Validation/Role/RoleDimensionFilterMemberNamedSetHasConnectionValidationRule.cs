/*
 * Warns when a resolved named set in a role dimension filter has no connected cube name. Validate
 * returns null when the permission has no attribute or the set did not resolve. Otherwise it
 * returns true when ConnectedCubeName is not null, so an empty name still counts as connected.
 */
using System;
using Pelvazo.Collections;
using ObmeDor.Core.Security;

namespace ObmeDor.Core.DomainModel.Validation.Role;

internal class RoleDimensionFilterMemberNamedSetHasConnectionValidationRule : IValidationRule
{
	private ModelRoleDimensionPermissionNamedSetFilter _namedSetFilter;
	private IResolvedModelRoleDimensionPermissionNamedSetFilter _resolvedNamedSet;

	public RoleDimensionFilterMemberNamedSetHasConnectionValidationRule(IValidationContext validationContext, ModelRoleDimensionPermissionNamedSetFilter namedSetFilter, IResolvedModelRoleDimensionPermissionNamedSetFilter resolvedNamedSet)
	{
		_namedSetFilter = namedSetFilter;
		_resolvedNamedSet = resolvedNamedSet;
		this.ValidationContext = validationContext;
	}

	public Enum Code
	{
		get { return ValidationCode.RoleDimensionFilterMemberNamedSetNoConnection; }
	}

	public IValidationContext ValidationContext { get; }

	public Severity Severity
	{
		// This is the only rule among these that reports a warning instead of an error.
		get { return Severity.Warning; }
	}

	public IStringFormatArguments MessageArguments
	{
		get { return new StringFormatArguments(_namedSetFilter.FriendlyName); }
	}

	public bool? Validate()
	{
		if (this.ValidationContext.RoleDimensionPermissions.Attribute == null)
			return null;

		if (_resolvedNamedSet == null)
			return null;

		return _resolvedNamedSet.ConnectedCubeName != null;
	}
}
