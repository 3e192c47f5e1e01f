/*
 * Builds the label-and-link items shown in an about view for the current tenant package.
 * GetAboutItems yields the items picked by a switch on the package string, then adds a fair-use
 * item when the in-cloud setting is on. Every method is lazy, so the package and the in-cloud flag
 * are read only when a caller enumerates, and again on each new enumeration.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using Pelvazo.Attributes;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Portal.Helpers
{
    [InstancePerDependency(As = new[] { typeof(IAboutItemsProvider) })]
    public class AboutItemsProvider : IAboutItemsProvider
    {
        private readonly TenantPackage _tenantPackage;
        private readonly IIsInCloudSetting _isInCloud;

        public AboutItemsProvider(TenantPackage tenantPackage, IIsInCloudSetting isInCloud)
        {
            _tenantPackage = tenantPackage;
            _isInCloud = isInCloud;
        }
        // Example: the EMDA package in cloud yields four items in order: terms of service, the USA
        // privacy notice, the Canada privacy notice, then fair use. Outside the cloud it yields
        // only the two privacy notices.
        public IEnumerable<AboutItem> GetAboutItems()
        {
            foreach (var aboutItem in GetTenantPackageAboutItems())
            {
                yield return aboutItem;
            }
            if (_isInCloud.Value)
            {
                yield return new AboutItem(AboutItemText.FairUsePolicy,
                "https://www.bi-vendor.example/terms-and-conditions/saas-fair-use-policy");
            }
        }

        // This method is not an iterator, so an unknown package string throws as soon as
        // enumeration of GetAboutItems starts, before any item is yielded. A new package needs a
        // case here, or every about request for it fails.
        private IEnumerable<AboutItem> GetTenantPackageAboutItems()
        {
            switch (_tenantPackage.Value)
            {
                case "Pelvazo":
                    return GetPelvazoAbout();
                case "Sage300":
                    return GetSage300About();
                case "ValriRia":
                    return GetValriRiaAbout();
                case "EMDA":
                    return GetEMDAAbout();
                case "SYSPRO":
                    return GetSYSPROAbout();
                default:
                    throw new ArgumentOutOfRangeException("tenantPackage");
            }
        }

        private IEnumerable<AboutItem> GetPelvazoAbout()
        {
            yield return new AboutItem(
                AboutItemText.TermsAndConditions,
                "https://www.bi-vendor.example/terms-and-conditions");
            yield return GenericPrivacy;
            yield return GenericReleaseNotes;
        }

        private IEnumerable<AboutItem> GetSage300About()
        {
            yield return SageTermsOfService;
            yield return new AboutItem(AboutItemText.PrivacyNoticeANZ,
                "https://www.sage.com/en-au/legal/privacy-and-cookies/");
            yield return GenericReleaseNotes;
        }

        private IEnumerable<AboutItem> GetValriRiaAbout()
        {
            yield return GenericPrivacy;
            yield return GenericReleaseNotes;
        }

        private IEnumerable<AboutItem> GetEMDAAbout()
        {
            // This is the only in-cloud branch inside a single package; it decides whether terms
            // of service lead the list.
            if (_isInCloud.Value)
            {
                yield return SageTermsOfService;
            }
            yield return new AboutItem(
                AboutItemText.PrivacyNoticeUSA,
                "https://www.sage.com/en-us/legal/privacy-and-cookies/");
            yield return new AboutItem(
                AboutItemText.PrivacyNoticeCanada,
                "https://www.sage.com/en-ca/legal/privacy-and-cookies/");
        }
        
        private IEnumerable<AboutItem> GetSYSPROAbout()
        {
            yield return GenericPrivacy;
            yield return GenericReleaseNotes;
        }

        // Expression-bodied, so each read builds a fresh record; records compare by value, so
        // these copies still compare equal.
        private static AboutItem GenericPrivacy =>
            new AboutItem(
                AboutItemText.PrivacyNotice,
                "https://www.bi-vendor.example/terms-and-conditions/privacy-policy");

        private static AboutItem GenericReleaseNotes =>
            new AboutItem(
                AboutItemText.ReleaseNotes,
                "https://docs.bi-vendor.example/releases");

        private static AboutItem SageTermsOfService =>
            new AboutItem(
                AboutItemText.TermsOfService,
                "https://www.sage.com/en-au/-/media/files/sagedotcom/australia/documents/pdf/sage-data-hub-services-and-subscription-agreement-clean-4-5-20202-kw.pdf");
    }

    /// <summary>
    /// Label receives an AboutItemText constant and Text receives the link, as every construction
    /// above passes them.
    /// </summary>
    [UsedInTypeScript]
    public record AboutItem(string Label, string Text);
}
