using System;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Licensing.LicenseProvider;

namespace GarmeFen.Core.Security
{
    /// <summary>
    /// Solutions (content packs) under the installed licence. A solution's name carries its
    /// publisher's key ("Publisher.Name", or "Prefix.Publisher.Name"); the licence names its own
    /// publisher (who may stamp and change that publisher's solutions) and the solutions it permits
    /// to view.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ISolutionLicensing) })]
    public class SolutionLicensing : ISolutionLicensing
    {
        private readonly ILicenseStore _licenseStore;

        public SolutionLicensing(ILicenseStore licenseStore)
        {
            _licenseStore = licenseStore;
        }

        public SolutionPublisherInfo ActiveLicensePublisher
        {
            get
            {
                var publisher = _licenseStore.GetLicense().Publisher;
                return string.IsNullOrEmpty(publisher?.AccountName)
                    ? SolutionPublisherInfo.Empty
                    : new SolutionPublisherInfo(publisher.AccountName, publisher.DisplayName);
            }
        }

        public bool CanPublishSolutions() => !ActiveLicensePublisher.IsEmpty;

        /// <summary>
        /// Content of no solution may be changed by anyone; a solution's content only under the
        /// licence of its publisher.
        /// </summary>
        public bool CanBeModifiedByActiveLicense(string contentPackName)
        {
            if (string.IsNullOrEmpty(contentPackName))
                return true;
            var publisher = ActiveLicensePublisher;
            return !publisher.IsEmpty && string.Equals(PublisherKey(contentPackName), publisher.PublisherKey, StringComparison.OrdinalIgnoreCase);
        }

        public bool CanView(string solutionName, bool requiresLicense)
            => !requiresLicense
               || _licenseStore.GetLicense().PermittedSolutions.Contains(solutionName, StringComparer.OrdinalIgnoreCase)
               || CanBeModifiedByActiveLicense(solutionName);

        /// <summary>
        /// The name stamped on content published under the active licence: a name that carries no
        /// publisher gets the active publisher's key in front ("Name" -> "Publisher.Name").
        /// </summary>
        public string GetSolutionName(string solutionName)
        {
            var publisher = ActiveLicensePublisher;
            return publisher.IsEmpty || string.IsNullOrEmpty(solutionName) || PublisherKey(solutionName) != null
                ? solutionName
                : publisher.PublisherKey + "." + solutionName;
        }

        private static string PublisherKey(string solutionName)
        {
            var parts = solutionName.Split('.');
            return parts.Length == 3 ? parts[1] : parts.Length == 2 ? parts[0] : null;
        }
    }
}
