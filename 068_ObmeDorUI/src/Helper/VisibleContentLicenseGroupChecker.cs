/*
 * Decides whether content in a license group is shown. Content with no group is always visible.
 * Otherwise, a license listing no visible groups shows everything; else the group must appear in
 * the list, compared ignoring case.
 */
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Licensing.LicenseProvider;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace ObmeDor.UI.Helper
{
    [SingleInstance(As = new[] { typeof(IVisibleContentLicenseGroupChecker) })]
    public class VisibleContentLicenseGroupChecker : IVisibleContentLicenseGroupChecker
    {
        private readonly ILicenseStore licenseStore;

        public VisibleContentLicenseGroupChecker(ILicenseStore licenseStore)
        {
            this.licenseStore = licenseStore;
        }

        public bool IsVisible(string licenseGroup)
        {
            if (licenseGroup.IsNullOrEmpty())
                return true;

            var wrapper = licenseStore.GetLicense();
            return wrapper.VisibleContentLicenseGroups.None() ||
                   wrapper.VisibleContentLicenseGroups.Contains(licenseGroup, StringComparer.OrdinalIgnoreCase);
        }
    }
}
