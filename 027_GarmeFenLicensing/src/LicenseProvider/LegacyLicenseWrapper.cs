/*
 * Adapts a legacy IPelvazoLicense to the ILicenseWrapper shape by reading values out of its
 * restriction list. Each property looks up restrictions of one type. List-valued properties
 * flatten every matching restriction, while scalar ones read only the first match and give null
 * when there is none. Fields the legacy format lacks, such as designer, consumer and partner
 * counts, are fixed to null, empty or None, and NewLicenseFormat is always false.
 */
using System.Collections.Generic;
using System.Linq;
using NodaTime;
using GalveDor.Core.Licensing;
using GalveDor.Core.Licensing.New;
using Pelvazo.Collections;
using Pelvazo.JsonSerialization;
using Pelvazo.Licensing;
using Pelvazo.Licensing.LicenseRestrictions;
using Pelvazo.Licensing.LicenseRestrictions.GarmeFen;
using Pelvazo.Text;

namespace GarmeFen.Licensing.LicenseProvider
{
    public class LegacyLicenseWrapper : ILicenseWrapper
    {
        /// <summary>
        /// Shared static placeholder wrapping a freshly built PelvazoLicense whose grace period is
        /// NoGracePeriod.
        /// </summary>
        public static readonly ILicenseWrapper NullLicense = new LegacyLicenseWrapper(new PelvazoLicense { GracePeriod = NoGracePeriod.Instance });

        public LegacyLicenseWrapper(IPelvazoLicense license)
        {
            License = license;
        }

        public IPelvazoLicense License { get; }
        public IGracePeriod GracePeriod => License.GracePeriod;
        public bool HasCriticalFailure => License.Restrictions.OfType<IssuingFailureRestriction>().None();
        public string FailureReason => License.FailureReason;
        /// <summary>
        /// The hash covers only the restriction list, serialized through the ordered JSON helper
        /// and then MD5-hashed, so the grace period and failure reason do not affect it.
        /// </summary>
        public string Hash => new { License.Restrictions }.PelvazoToOrderedCleanJson().MD5Hash();
        public IEnumerable<string> PermittedFeatures => this.Restrictions<FeatureRestriction>().SelectMany(r => r.PermittedFeatures);
        public IEnumerable<string> PermittedDataSources => this.Restrictions<PermittedDataSource>().SelectMany(d => d.PermittedDataSources);
        public IEnumerable<string> PermittedSolutions => this.Restrictions<SolutionRestriction>().Select(s => s.SolutionPackageName);
        public IDictionary<string, IEnumerable<string>> PermittedSolutionModules => new Dictionary<string, IEnumerable<string>>();
        public IEnumerable<string> VisibleContentLicenseGroups => this.Restrictions<VisibleContentLicenseGroupRestriction>().SelectMany(d => d.ContentLicenseGroups);
        /// <summary>
        /// Only the first matching restriction is read here and in the count properties below, so
        /// any further restrictions of the same type are ignored.
        /// </summary>
        public int? DataSourcesCount => Restriction<DataSourcesCountRestriction>()?.Limit;
        public int? UserCount => Restriction<UserCountRestriction>()?.UserCount;
        public int? ViewerCount => Restriction<ViewerCountRestriction>()?.ViewerCount;
        public int? DesignersCount => null;
        public int? ConsumersCount => null;
        public int? PartnersCount => null;
        public int? ProcessingTimeHours => null;
        /// <summary>
        /// The allowed size is cast to int?, and the result is null when there is no
        /// WarehouseSizeRestriction.
        /// </summary>
        public int? WarehouseSizeMb => (int?)Restriction<WarehouseSizeRestriction>()?.AllowedSize;
        /// <summary>
        /// Falls back to an empty sequence when there is no UserCountRestriction or when its
        /// ExcludedEmails is null.
        /// </summary>
        public IEnumerable<string> EmailsExcludedFromUserCount => this.Restriction<UserCountRestriction>()?.ExcludedEmails ?? Enumerable.Empty<string>();
        public string ServerNamesRegex => Restriction<ServerNameRestriction>()?.ServerNamesRegex;
        public string SandboxServerNamesRegex => Restriction<ServerNameRestriction>()?.SandboxServerNamesRegex;
        public PublisherInfo Publisher
        {
            get
            {
                var publisherRestriction = this.Restriction<PublisherRestriction>();
                // A missing PublisherRestriction means there is no publisher; otherwise a new
                // PublisherInfo is built on every read.
                if (publisherRestriction == null)
                {
                    return null;
                }
                return new PublisherInfo
                {
                    AccountName = publisherRestriction.AccountName,
                    DisplayName = publisherRestriction.DisplayName
                };
            }
        }

        /// <summary>
        /// Looks up the ExpiryRestriction twice and converts its DateTime to a NodaTime LocalDate,
        /// keeping only the date part; the result is null when there is no such restriction.
        /// </summary>
        public LocalDate? ExpiryDate => Restriction<ExpiryRestriction>()?.ExpiryDate != null ? LocalDate.FromDateTime(Restriction<ExpiryRestriction>().ExpiryDate) : (LocalDate?)null;

        public IEnumerable<string> PartnerEmailDomains => Enumerable.Empty<string>();

        public EnableEditingSolution EnableEditingSolution => EnableEditingSolution.None;
        public bool NewLicenseFormat => false;

        /// <summary>
        /// Both helpers tolerate a null License, returning an empty sequence or null respectively.
        /// </summary>
        private IEnumerable<T> Restrictions<T>() where T : Restriction => License?.Restrictions.OfType<T>() ?? Enumerable.Empty<T>();

        private T Restriction<T>() where T : Restriction => License?.Restrictions.OfType<T>().FirstOrDefault();
    }
}
