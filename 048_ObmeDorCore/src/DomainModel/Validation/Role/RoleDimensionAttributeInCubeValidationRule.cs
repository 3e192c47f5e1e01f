/*
 * Checks that the attribute a role dimension permission filters on belongs to the cube dimension
 * it names, which is found by id in the supplied list of available cube dimensions. Validate
 * returns null to skip the check, true when the attribute id is among the dimension's attributes
 * and false otherwise, and the message names the attribute.
 */
using ObmeDor.Core.Analytics.CubeModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.CubeModel;

namespace ObmeDor.Core.DomainModel.Validation.Role;

internal class RoleDimensionAttributeInCubeValidationRule : IValidationRule
{
	private IReadOnlyList<CubeDimension> _availableCubeDimensions;

	public RoleDimensionAttributeInCubeValidationRule(IValidationContext validationContext, IReadOnlyList<CubeDimension> availableCubeDimensions)
	{
		_availableCubeDimensions = availableCubeDimensions;
		this.ValidationContext = validationContext;
	}

	public Enum Code
	{
		get { return ValidationCode.RoleDimensionAttributeNotInCube; }
	}

	public IValidationContext ValidationContext { get; }

	public Severity Severity
	{
		get { return Severity.Error; }
	}

	public IStringFormatArguments MessageArguments
	{
		// Validate returns false only after Attribute has been found non-null, so this read
		// follows a failed check.
		get { return new StringFormatArguments(this.ValidationContext.RoleDimensionPermissions.Attribute.FriendlyName); }
	}

	public bool? Validate()
	{
		// The rule does not apply when there is no attribute or there are no filter members,
		// because then nothing is filtered by attribute.
		if (this.ValidationContext.RoleDimensionPermissions.Attribute == null)
			return null;
		if (this.ValidationContext.RoleDimensionPermissions.FilterMembers.None())
			return null;

		var cubeDimension = FindCubeDimension();
		// A dimension missing from the list yields null here, and
		// RoleDimensionInCubeValidationRule returns false for that same case.
		if (cubeDimension == null)
			return null;

		return cubeDimension.Dimension.Attributes.Any(a => a.Id == this.ValidationContext.RoleDimensionPermissions.Attribute.AttributeId);
	}

	private CubeDimension FindCubeDimension()
	{
		return _availableCubeDimensions.FirstOrDefault(cd => cd.Id == this.ValidationContext.RoleDimensionPermissions.CubeDimensionId);
	}
}
