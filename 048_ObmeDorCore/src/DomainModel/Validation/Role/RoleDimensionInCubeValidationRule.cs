/*
 * Checks that the cube dimension a role dimension permission refers to is in the supplied list of
 * available cube dimensions, matching on id. Unlike the other dimension rules it never returns
 * null, so it applies to every permission and reports the permission's friendly name when the id
 * is absent.
 */
using ObmeDor.Core.Analytics.CubeModel;
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.CubeModel;

namespace ObmeDor.Core.DomainModel.Validation.Role;

internal class RoleDimensionInCubeValidationRule : IValidationRule
{
	private IReadOnlyList<CubeDimension> _availableCubeDimensions;

	public RoleDimensionInCubeValidationRule(IValidationContext validationContext, IReadOnlyList<CubeDimension> availableCubeDimensions)
	{
		_availableCubeDimensions = availableCubeDimensions;
		this.ValidationContext = validationContext;
	}

	public Enum Code
	{
		get { return ValidationCode.RoleDimensionNotInCube; }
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
		return _availableCubeDimensions.Any(cd => cd.Id == this.ValidationContext.RoleDimensionPermissions.CubeDimensionId);
	}
}
