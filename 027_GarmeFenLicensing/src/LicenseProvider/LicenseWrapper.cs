/*
 * Adapts a JSON licence object to ILicenseWrapper by reading each property from the wrapped
 * ILicense on every access, so later changes to that object show up at once. Collection properties
 * turn a null from the licence into an empty sequence or dictionary. Counts, regexes, publisher
 * and expiry pass through unchanged, nulls included. Callers pick between this wrapper and
 * AlwaysLicensedLicense through Match, which throws for any other implementation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NodaTime;
using GalveDor.Core.Licensing;
using GalveDor.Core.Licensing.New;
using Pelvazo.JsonSerialization;
using Pelvazo.Text;

namespace GarmeFen.Licensing.LicenseProvider
{
    /// <summary>
    /// Exposes a JSON-format licence through ILicenseWrapper. The validator records its outcome in
    /// FailureReason.
    /// </summary>
    public class LicenseWrapper : ILicenseWrapper
    {
        /// <summary>
        /// Stands for "no licence installed": an empty licence with no grace period, which the
        /// validator always refuses.
        /// </summary>
        public static readonly LicenseWrapper NullLicense = new LicenseWrapper(new License(), NoGracePeriod.Instance);

        /// <summary>
        /// Attaches a fresh DaysGracePeriod to every real licence; only the private constructor,
        /// used by NullLicense, can attach a different grace period.
        /// </summary>
        public LicenseWrapper(ILicense license) : this(license, new DaysGracePeriod())
        {
        }

        private LicenseWrapper(ILicense license, IGracePeriod gracePeriod)
        {
            // A null licence throws here, so every property below can dereference License without
            // a check.
            License = license ?? throw new ArgumentNullException(nameof(license));
            GracePeriod = gracePeriod;
        }

        public ILicense License { get; }

        public IGracePeriod GracePeriod { get; }

        public bool HasCriticalFailure => false;

        /// <summary>
        /// Starts empty and is writable so the validator can store its outcome on the wrapper;
        /// nothing in this class ever resets it.
        /// </summary>
        public string FailureReason { get; set; } = string.Empty;

        /// <summary>
        /// Recomputed on every read: the licence is put in an anonymous object under the property
        /// name License, serialised with the ordered clean JSON helper and MD5-hashed, so any
        /// change to the serialised licence content gives a different hash.
        /// </summary>
        public string Hash => new { License }.PelvazoToOrderedCleanJson().MD5Hash();

        public IEnumerable<string> PermittedFeatures => License.Features ?? Enumerable.Empty<string>();

        public IEnumerable<string> PermittedDataSources => License.DataSources ?? Enumerable.Empty<string>();

        public IEnumerable<string> PermittedSolutions => License.Solutions ?? Enumerable.Empty<string>();

        /// <summary>
        /// When the licence has no modules, a new empty dictionary is built on each read, so
        /// entries added to it are lost.
        /// </summary>
        public IDictionary<string, IEnumerable<string>> PermittedSolutionModules => License.SolutionModules ?? new Dictionary<string, IEnumerable<string>>();

        public IEnumerable<string> VisibleContentLicenseGroups => License.AvailableContentGroups ?? Enumerable.Empty<string>();

        public int? DataSourcesCount => License.DataSourcesCount;

        /// <summary>
        /// The JSON licence counts designers, consumers and partners instead of legacy users and
        /// viewers.
        /// </summary>
        public int? UserCount => null;

        public int? ViewerCount => null;

        public int? DesignersCount => License.DesignersCount;

        public int? ConsumersCount => License.ConsumersCount;

        public int? PartnersCount => License.PartnersCount;

        public int? WarehouseSizeMb => License.WarehouseSizeMb;

        public int? ProcessingTimeHours => License.ProcessingTimeHours;

        /// <summary>
        /// Read from the licence's EmailsExcludedFromLicense list but exposed under the interface's
        /// name.
        /// </summary>
        public IEnumerable<string> EmailsExcludedFromUserCount => License.EmailsExcludedFromLicense ?? Enumerable.Empty<string>();

        public string ServerNamesRegex => License.ServerNamesRegex;

        public string SandboxServerNamesRegex => License.SandboxServerNamesRegex;

        public PublisherInfo Publisher => License.Publisher;

        /// <summary>
        /// The contract term end date serves as the expiry; null passes through when the licence
        /// sets none.
        /// </summary>
        public LocalDate? ExpiryDate => License.ContractTermEndDate;

        public IEnumerable<string> PartnerEmailDomains => License.PartnerEmailDomains ?? Enumerable.Empty<string>();

        public EnableEditingSolution EnableEditingSolution => License.EnableEditingSolution;

        public bool NewLicenseFormat => true;
    }

    public static class LicenseWrapperExtensions
    {
        /// <summary>
        /// Picks the function for the wrapper's kind; a legacy or other wrapper has no branch here
        /// and throws.
        /// </summary>
        public static T Match<T>(this ILicenseWrapper licenseWrapper, Func<LicenseWrapper, T> license, Func<AlwaysLicensedLicense, T> alwaysLicensed)
        {
            // A null wrapper matches no type pattern and ends in the default branch.
            // AlwaysLicensedLicense is tested first, so a type matching both cases goes to
            // alwaysLicensed.
            switch (licenseWrapper)
            {
                case AlwaysLicensedLicense alwaysLicensedLicense:
                    return alwaysLicensed(alwaysLicensedLicense);
                case LicenseWrapper licenseWrapper2:
                    return license(licenseWrapper2);
                default:
                    throw new InvalidOperationException("Unsupported license type");
            }
        }
    }
}
