/*
 * Defines the read-only view the licensing code queries for an installed licence's limits,
 * permissions, publisher and expiry, so checks run the same way whatever the licence format.
 * LicenseWrapper in this document fills each property straight from the licence object. It returns
 * empty sequences instead of null for lists and passes counts through as nullable values.
 */
using System.Collections.Generic;
using NodaTime;
using GalveDor.Core.Licensing;
using GalveDor.Core.Licensing.New;

namespace GarmeFen.Licensing.LicenseProvider
{
    /// <summary>
    /// One view over an installed licence, whichever format it came in (legacy XML restrictions or
    /// the JSON licence).
    /// </summary>
    public interface ILicenseWrapper
    {
        IGracePeriod GracePeriod { get; }

        bool HasCriticalFailure { get; }

        string FailureReason { get; }

        string Hash { get; }

        IEnumerable<string> PermittedFeatures { get; }

        IEnumerable<string> PermittedDataSources { get; }

        IEnumerable<string> PermittedSolutions { get; }

        IDictionary<string, IEnumerable<string>> PermittedSolutionModules { get; }

        IEnumerable<string> VisibleContentLicenseGroups { get; }

        /// <summary>
        /// A null count means the licence sets no value for that limit, as LicenseWrapper always
        /// reports for UserCount and ViewerCount.
        /// </summary>
        int? DataSourcesCount { get; }

        int? UserCount { get; }

        int? ViewerCount { get; }

        int? DesignersCount { get; }

        int? ConsumersCount { get; }

        int? PartnersCount { get; }

        int? WarehouseSizeMb { get; }

        int? ProcessingTimeHours { get; }

        IEnumerable<string> EmailsExcludedFromUserCount { get; }

        string ServerNamesRegex { get; }

        string SandboxServerNamesRegex { get; }

        PublisherInfo Publisher { get; }

        LocalDate? ExpiryDate { get; }

        IEnumerable<string> PartnerEmailDomains { get; }

        EnableEditingSolution EnableEditingSolution { get; }

        /// <summary>
        /// LicenseWrapper always returns true here.
        /// </summary>
        bool NewLicenseFormat { get; }
    }
}
