/*
 * Declares the licence checks: whether a feature, named by string or by enum member, is licensed
 * by a given licence, the full list of licensed feature names, and a void check for one enum
 * feature.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Licensing.LicenseProvider;

namespace GarmeFen.Core.Security
{
    /// <summary>
    /// Tells which features a licence licenses.
    /// </summary>
    public interface ILicensedFeaturesTester
    {
        bool IsLicensed(string feature, ILicenseWrapper licenseWrapper);
        bool IsLicensed(Enum featureEnum, ILicenseWrapper licenseWrapper);
        IEnumerable<string> LicensedFeatures(ILicenseWrapper licenseWrapper);
        void EnsureIsLicensed(Enum featureEnum, ILicenseWrapper licenseWrapper);
    }
}
