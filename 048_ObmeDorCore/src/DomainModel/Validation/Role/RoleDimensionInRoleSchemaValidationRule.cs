/*
 * Checks that a role dimension permission's cube dimension is among the dimensions that the role's
 * schema permissions expose, as reported by the role cube objects provider. The provider is
 * queried once in the constructor, so the rule sees the schema permissions as they were at
 * construction. Validate first returns null when the dimension is not available at all, a case
 * RoleDimensionInCubeValidationRule reports, and then returns whether the id is in the role's
 * list.
 */
using ObmeDor.Core.Analytics.CubeModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.CubeModel;
using ObmeDor.Core.Security;

namespace ObmeDor.Core.DomainModel.Validation.Role;

internal class RoleDimensionInRoleSchemaValidationRule : IValidationRule
{
	private readonly IReadOnlyList<CubeDimension> _availableCubeDimensions;
	private readonly IReadOnlyList<CubeDimension> _roleCubeDimensions;

	public RoleDimensionInRoleSchemaValidationRule(IValidationContext validationContext, IRoleCubeObjectsProvider roleCubeObjectsProvider, IReadOnlyList<CubeDimension> availableCubeDimensions)
	{
		this.ValidationContext = validationContext;
		_availableCubeDimensions = availableCubeDimensions;
		_roleCubeDimensions = roleCubeObjectsProvider.CubeDimensionsInRole(this.ValidationContext.Role.Permissions.SchemaPermissions);
	}

	public Enum Code
	{
		get { return ValidationCode.RoleDimensionNotInRoleSchema; }
	}

	public IValidationContext ValidationContext { get; }

	public Severity Severity
	{
		get { return Severity.Error; }
	}

	public IStringFormatArguments MessageArguments
	{
		get { return new StringFormatArguments(this.ValidationContext.RoleDimensionPermissions.FriendlyName); }
	}

	public bool? Validate()
	{
		if (_availableCubeDimensions.None(cd => cd.Id == this.ValidationContext.RoleDimensionPermissions.CubeDimensionId))
			return null;

		return _roleCubeDimensions.Any(cd => cd.Id == this.ValidationContext.RoleDimensionPermissions.CubeDimensionId);
	}
}
