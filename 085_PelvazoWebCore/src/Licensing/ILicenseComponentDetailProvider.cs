using Pelvazo.Attributes;
using GarmeFen.Licensing.AccessPointProvider;
using GarmeFen.Licensing.LicenseProvider;

namespace Pelvazo.Web.Core.Licensing 
{
    [RegisterAllImplementations]
    public interface ILicenseComponentDetailProvider 
    {
        /// <summary>
        /// Returns license component details for use on the client
        /// </summary>
        ClientLicenseRestrictionInfo Detail(LicenseWrapper licenseWrapper,
            IAccessPoint accessPoint);

        /// <summary>
        /// Returns the human readable message explaining why the license check failed.
        /// </summary>
        /// <param name="licenseWrapper">Contains the license that failed validation</param>
        /// <param name="accessPoint">Determines the error message to show based on the access point (online, offline, etc)</param>
        string FailureDetail(LicenseWrapper licenseWrapper, IAccessPoint accessPoint);
    }
}
