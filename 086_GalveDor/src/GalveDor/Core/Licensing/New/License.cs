/*
 * Concrete license that the JSON path of LicenseSerializer writes and reads, with every member
 * settable. Collections start empty and SolutionModules starts as an empty dictionary, so a newly
 * built license enumerates without null checks. The counts, size and hour limits and the end date
 * start null and, because the JSON settings ignore nulls, stay out of the output until set.
 */
using System.Collections.Generic;
using System.Linq;
using NodaTime;

namespace GalveDor.Core.Licensing.New
{
    public class License : ILicense
    {
        /// <summary>
        /// Unique identifier for the license.
        /// </summary>
        public System.Guid LicenseKey { get; set; }

        /// <summary>
        /// Non-nullable LocalDate that LegacyLocalDateConverter writes as a year, month and day
        /// object.
        /// </summary>
        public LocalDate ContractTermStartDate { get; set; }

        public LocalDate? ContractTermEndDate { get; set; }

        public PublisherInfo Publisher { get; set; }

        public string ServerNamesRegex { get; set; }

        public string SandboxServerNamesRegex { get; set; }

        public IEnumerable<string> EmailsExcludedFromLicense { get; set; } = Enumerable.Empty<string>();

        public bool AllowTestContent { get; set; }

        #region User restrictions

        public IEnumerable<string> PartnerEmailDomains { get; set; } = Enumerable.Empty<string>();

        public int? DesignersCount { get; set; }

        public int? ConsumersCount { get; set; }

        public int? PartnersCount { get; set; }

        #endregion

        #region Feature restrictions

        public IEnumerable<string> Features { get; set; } = Enumerable.Empty<string>();

        #endregion

        #region Content restrictions

        public int? WarehouseSizeMb { get; set; }

        public int? ProcessingTimeHours { get; set; }

        public int? DataSourcesCount { get; set; }

        public int? DataSourceCompaniesCount { get; set; }

        #endregion

        #region Solution restrictions

        public IEnumerable<string> Solutions { get; set; } = Enumerable.Empty<string>();

        /// <summary>
        /// Maps a string key to a list of strings; in JSON it becomes an object whose keys are
        /// those strings.
        /// </summary>
        public IDictionary<string, IEnumerable<string>> SolutionModules { get; set; } =
            new Dictionary<string, IEnumerable<string>>();

        public IEnumerable<string> DataSources { get; set; } = Enumerable.Empty<string>();

        public IEnumerable<string> AvailableContentGroups { get; set; } = Enumerable.Empty<string>();

        public EnableEditingSolution EnableEditingSolution { get; set; } = EnableEditingSolution.None;

        #endregion
    }
}
