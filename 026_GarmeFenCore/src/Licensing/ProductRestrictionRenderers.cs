/*
 * Two renderers check one licence restriction each against this product's information. Each sets
 * the restriction's FailureReason as a side effect, empty when satisfied, and returns whether the
 * restriction holds.
 */
using System;
using GalveDor.Core;
using GarmeFen.Licensing;
using GarmeFen.Licensing.AccessPointProvider;
using Pelvazo.Attributes;
using Pelvazo.Licensing.LicenseRestrictions;
using Pelvazo.Text;

namespace GarmeFen.Core.Licensing;

/// <summary>
/// The licence is for this product's major and minor version; its reason names the product ("… must be version 2.1").
/// </summary>
[ImplementationFor(typeof(VersionRestriction))]
public class VersionRestrictionRenderer(IProductInformation productInformation) : RestrictionRenderer<VersionRestriction>
{
    protected override bool RestrictionSatisfied(VersionRestriction restriction, IAccessPoint accessPoint)
    {
        var version = productInformation.BuildVersionNumber;
        // Only major and minor are compared: build 2.1.5 satisfies a 2.1 restriction, 2.2.0 does
        // not.
        var isSatisfied = version.Major == restriction.MajorVersion && version.Minor == restriction.MinorVersion;
        // A failure reason is the product name followed by the formatted mismatch text;
        // MajorVersion 2 and MinorVersion 1 pass "2.1" as its argument.
        restriction.FailureReason = isSatisfied
            ? string.Empty
            : productInformation.ProductName + " " + PelvazoLicensing.Failure_VersionRestrictionVersionMismatch.FormatWith(restriction.MajorVersion + "." + restriction.MinorVersion);
        return isSatisfied;
    }
}

/// <summary>
/// The licence is for this product, by name (ignoring case).
/// </summary>
[ImplementationFor(typeof(ProductRestriction))]
public class ProductRestrictionRenderer(IProductInformation productInformation) : RestrictionRenderer<ProductRestriction>
{
    protected override bool RestrictionSatisfied(ProductRestriction restriction, IAccessPoint accessPoint)
    {
        // Ordinal comparison ignoring case, so a name differing only in letter case passes and no
        // culture rules apply.
        var isSatisfied = string.Equals(restriction.ProductName, productInformation.ProductName, StringComparison.OrdinalIgnoreCase);
        restriction.FailureReason = isSatisfied ? string.Empty : PelvazoLicensing.Failure_ProductNameRestriction;
        return isSatisfied;
    }
}
