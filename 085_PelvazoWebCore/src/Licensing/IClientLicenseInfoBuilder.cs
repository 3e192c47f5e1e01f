using GarmeFen.Licensing.AccessPointProvider;
using GarmeFen.Licensing.LicenseProvider;

namespace Pelvazo.Web.Core.Licensing 
{
    public interface IClientLicenseInfoBuilder
    {
        /// <summary>
        /// Builds license information for use on the client
        /// </summary>
        /// <param name="accessPoint">Location of secure license file</param>
        /// <param name="licenseWrapper">Used to access licensed components</param>
        ClientLicenseInfo Build(IAccessPoint accessPoint, ILicenseWrapper licenseWrapper);
    }
}
