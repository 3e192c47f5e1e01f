/*
 * Decides which license features are in effect and whether a permission enum value is covered,
 * throwing FeatureUnlicensedException from EnsureIsLicensed with every missing feature.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Licensing;
using GarmeFen.Licensing.LicenseProvider;

namespace GarmeFen.Core.Security
{
    [SingleInstance(As = new[] { typeof (ILicensedFeaturesTester) })]
    public class LicensedFeaturesTester : ILicensedFeaturesTester
    {
        // These names are stripped from any license, ignoring case, so they never count as
        // licensed.
        private static readonly string[] DeprecatedFeatures =
        {
            "GlobalPermissionAction.AllowAnonymousViewers",
            "GlobalPermissionAction.ManageGuestUserPermissions"
        };
        public bool IsLicensed(string feature, ILicenseWrapper licenseWrapper)
        {
            // Membership uses the default case-sensitive comparison, unlike the case-insensitive
            // removal of deprecated names.
            return LicensedFeatures(licenseWrapper).Contains(feature);
        }

        public bool IsLicensed(Enum featureEnum, ILicenseWrapper licenseWrapper)
        {
            // All over an empty sequence is true, so a value requiring no features counts as
            // licensed.
            return Permissions.RequiredLicensedFeatures(featureEnum)
                              .All(feature => IsLicensed(feature, licenseWrapper));
        }

        public IEnumerable<string> LicensedFeatures(ILicenseWrapper licenseWrapper)
        {
            return licenseWrapper.PermittedFeatures
                                 .Except(DeprecatedFeatures,StringComparer.OrdinalIgnoreCase)
                                 .ToList()
                                 .Distinct();
        }

        public void EnsureIsLicensed(Enum featureEnum, ILicenseWrapper licenseWrapper)
        {
            // With required A and B but only A permitted, the list is B alone and the exception
            // names it.
            List<string> unlicensedFeatures =
                Permissions.RequiredLicensedFeatures(featureEnum)
                           .Where(feature => !IsLicensed(feature, licenseWrapper)).ToList();

            if (unlicensedFeatures.Any())
                throw new FeatureUnlicensedException(unlicensedFeatures);
        }
    }
}
