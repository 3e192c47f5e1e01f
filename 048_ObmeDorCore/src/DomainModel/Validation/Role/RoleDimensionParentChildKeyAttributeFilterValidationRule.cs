/*
 * Rejects filtering a parent-child dimension on its key attribute. Validate finds the permission's
 * cube dimension by id, then the dimension's key attribute and the first attribute displayed as a
 * parent-child hierarchy parent. It fails only when such a parent attribute exists and the
 * filtered attribute is the key.
 */
using ObmeDor.Core.Analytics.CubeModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.CubeModel;

namespace ObmeDor.Core.DomainModel.Validation.Role;

internal class RoleDimensionParentChildKeyAttributeFilterValidationRule : IValidationRule
{
	private IReadOnlyList<CubeDimension> _availableCubeDimensions;

	public RoleDimensionParentChildKeyAttributeFilterValidationRule(IValidationContext validationContext, IReadOnlyList<CubeDimension> availableCubeDimensions)
	{
		_availableCubeDimensions = availableCubeDimensions;
		this.ValidationContext = validationContext;
	}

	public Enum Code
	{
		get { return ValidationCode.RoleDimensionParentChildFilteredByKey; }
	}

	public IValidationContext ValidationContext { get; }

	public Severity Severity
	{
		get { return Severity.Error; }
	}

	public IStringFormatArguments MessageArguments
	{
		get
		{
			// These lookups repeat those in Validate, so the message relies on Validate having
			// returned false, when the dimension and parent attribute both exist; a missing
			// caption gives an empty string.
			var cubeDimension = CubeDimension();
			var pcAttribute = ParentChildHierarchyAttribute(cubeDimension);
			return new StringFormatArguments(pcAttribute.Caption?.DefaultValue ?? string.Empty);
		}
	}

	public bool? Validate()
	{
		// No filter members, no attribute, no matching dimension or no key attribute each make the
		// rule not apply.
		if (this.ValidationContext.RoleDimensionPermissions.FilterMembers.None())
			return null;

		if (this.ValidationContext.RoleDimensionPermissions.Attribute == null)
			return null;

		var cubeDimension = CubeDimension();

		if (cubeDimension == null)
			return null;

		var keyAttribute = cubeDimension.Dimension.KeyAttribute;

		if (keyAttribute == null)
			return null;

		// For example, a key attribute with id K fails when the filter's AttributeId is K and a
		// parent attribute exists; any other attribute passes.
		if (ParentChildHierarchyAttribute(cubeDimension) != null && keyAttribute.Id == ValidationContext.RoleDimensionPermissions.Attribute.AttributeId)
			return false;

		return true;
	}

	private CubeDimension CubeDimension()
	{
		return _availableCubeDimensions.FirstOrDefault(cd => cd.Id == ValidationContext.RoleDimensionPermissions.CubeDimensionId);
	}

	private static DimensionAttribute ParentChildHierarchyAttribute(CubeDimension cubeDimension)
	{
		return cubeDimension.Dimension.Attributes.FirstOrDefault(a => a.AttributeDisplayType == AttributeDisplayType.PCHierarchyParent);
	}
}
