/*
 * Property grid that also hides every property carrying a LicensedFeatureAttribute whose feature
 * is not licensed, on top of the base browsability check.
 */
namespace GarmeFen.Portal.Controls;

using System;
using System.ComponentModel;
using System.Linq;
using GarmeFen.Licensing;
using GarmeFen.Portal.Modules;

public class LicenseFilteringPropertyGridControl : PropertyGridControl
{
	private ILicensedFeaturesProvider _licensedFeaturesProvider = null!;

	protected override void OnInit(EventArgs e)
	{
		base.OnInit(e);
		// The provider is set only after base.OnInit, so IsLicensed needs this step to have run
		// first.
		FakeInjection.Construct.With((ILicensedFeaturesProvider licensedFeaturesProvider) => _licensedFeaturesProvider = licensedFeaturesProvider);
	}

	protected override bool IsBrowsable(PropertyDescriptor propertyDescriptor) =>
		base.IsBrowsable(propertyDescriptor) && IsLicensed(propertyDescriptor);

	private bool IsLicensed(PropertyDescriptor propertyDescriptor)
	{
		var attributes = propertyDescriptor.Attributes.Cast<Attribute>().OfType<LicensedFeatureAttribute>();
		// All is true on an empty sequence, so a property with no licence attributes stays
		// visible. With several attributes, every feature must be licensed.
		return attributes.All(attribute => _licensedFeaturesProvider.IsLicensed(attribute.Feature));
	}
}
