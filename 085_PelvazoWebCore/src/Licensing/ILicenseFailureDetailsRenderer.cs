using GarmeFen.Licensing.AccessPointProvider;
using GarmeFen.Licensing.LicenseProvider;

namespace Pelvazo.Web.Core.Licensing
{
    /// <summary>
    /// Explains, in text shown to an administrator, why a licence failed its checks.
    /// </summary>
    public interface ILicenseFailureDetailsRenderer
    {
        string BuildDetailedFailureMessage(ILicenseWrapper licenseWrapper, IAccessPoint accessPoint);
    }
}
