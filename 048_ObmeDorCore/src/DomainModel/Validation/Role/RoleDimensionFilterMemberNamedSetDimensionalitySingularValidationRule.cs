/*
 * Checks that a resolved named set used as a role dimension filter has singular dimensionality,
 * and reports the filter's friendly name on failure. Validate returns null when the permission has
 * no attribute or the named set did not resolve, which leaves the missing-set case to the
 * existence rule. Otherwise it returns IsSingular on the resolved set's dimensionality.
 */
using Pelvazo.Collections;
using ObmeDor.Core.Security;

namespace ObmeDor.Core.DomainModel.Validation.Role;

internal class RoleDimensionFilterMemberNamedSetDimensionalitySingularValidationRule : IValidationRule
{
	private ModelRoleDimensionPermissionNamedSetFilter _namedSetFilter;
	/// <summary>
	/// Null when the named set could not be resolved.
	/// </summary>
	private IResolvedModelRoleDimensionPermissionNamedSetFilter _resolvedNameSet;

	public RoleDimensionFilterMemberNamedSetDimensionalitySingularValidationRule(IValidationContext validationContext, ModelRoleDimensionPermissionNamedSetFilter namedSetFilter, IResolvedModelRoleDimensionPermissionNamedSetFilter resolvedNamedSet)
	{
		_namedSetFilter = namedSetFilter;
		_resolvedNameSet = resolvedNamedSet;
		this.ValidationContext = validationContext;
	}

	public System.Enum Code
	{
		get { return ValidationCode.RoleDimensionFilterMemberNamedSetNotSingular; }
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

		if (_resolvedNameSet == null)
			return null;

		return _resolvedNameSet.Dimensionality.IsSingular();
	}
}
