/*
 * Assembles a multi-line explanation of why a legacy license failed. It starts with a leading
 * newline and the overall failure reason. Each failed restriction then adds a block with its
 * title, its reason and its rendered details. A closing note is added when the license has no
 * expiry date but has not been updated for too long.
 */
using System;
using GarmeFen.Licensing;
using GarmeFen.Licensing.AccessPointProvider;
using GarmeFen.Licensing.LicenseProvider;
using Pelvazo.Licensing.LicenseRestrictions;
using Pelvazo.Text;

namespace Pelvazo.Web.Core.Licensing
{
    public class LegacyLicenseFailureDetailsRenderer
    {
        private readonly IRestrictionRenderer _restrictionRenderer;

        public LegacyLicenseFailureDetailsRenderer(IRestrictionRenderer restrictionRenderer) => _restrictionRenderer = restrictionRenderer;

        public string BuildDetailedFailureMessage(LegacyLicenseWrapper licenseWrapper, IAccessPoint accessPoint)
        {
            // With no failure reason the result is empty, even if restrictions failed or the
            // license is stale, because the later checks are never reached.
            if (licenseWrapper.FailureReason.IsNullOrEmpty())
                return string.Empty;
            var text = Environment.NewLine;
            text = text + licenseWrapper.FailureReason + Environment.NewLine + Environment.NewLine;

            foreach (var failedRestrictionsProcessWrapper in licenseWrapper.License.FailedRestrictions)
                text = text + failedRestrictionsProcessWrapper.Title + ": " + failedRestrictionsProcessWrapper.FailureReason + Environment.NewLine + Environment.NewLine + _restrictionRenderer.Details(failedRestrictionsProcessWrapper, accessPoint)
                    + Environment.NewLine;

            if (accessPoint.LicenseHasNoExpiryDateButNotUpdatedForTooLong(licenseWrapper))
                text = text + PelvazoLicensingText.LicenseHasNotBeenUpdatedForTooLong + Environment.NewLine;

            return text;
        }
    }
}
