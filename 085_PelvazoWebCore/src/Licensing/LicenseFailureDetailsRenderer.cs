using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Licensing.AccessPointProvider;
using GarmeFen.Licensing.LicenseProvider;
using Pelvazo.Text;

namespace Pelvazo.Web.Core.Licensing
{
    /// <summary>
    /// Builds the plain-text failure report for a licence in the current format: the failure
    /// reason, then the failure detail of each licence component that failed (designers,
    /// consumers, users, partners), in the same layout as the legacy report.
    /// </summary>
    public class LicenseFailureDetailsRenderer
    {
        private readonly IEnumerable<ILicenseComponentDetailProvider> _componentDetailProviders;

        public LicenseFailureDetailsRenderer(IEnumerable<ILicenseComponentDetailProvider> componentDetailProviders) =>
            _componentDetailProviders = componentDetailProviders;

        public string BuildDetailedFailureMessage(LicenseWrapper licenseWrapper, IAccessPoint accessPoint)
        {
            if (licenseWrapper.FailureReason.IsNullOrEmpty())
                return string.Empty;

            var text = Environment.NewLine + licenseWrapper.FailureReason + Environment.NewLine + Environment.NewLine;
            foreach (var detail in _componentDetailProviders.Select(p => p.FailureDetail(licenseWrapper, accessPoint)).Where(d => !d.IsNullOrEmpty()))
                text = text + detail + Environment.NewLine;
            return text;
        }
    }
}
