using ObmeDor.Core.Source;
using System;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models
{
    /// <summary>
    /// Represents an available data source.
    /// </summary>
    [UsedInTypeScript]
    public class AvailableDataSourceViewModel
    {
        /// <summary>
        /// Gets the data source package identifier.
        /// </summary>
        public DataSourcePackageId DataSourcePackageId { get; set; }

        /// <summary>
        /// Gets the categories.
        /// </summary>
        public string[] Categories { get; set; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets the group.
        /// </summary>
        public string Group { get; set; }

        /// <summary>
        /// Gets a link to the help article.
        /// </summary>
        public string HelpUrl { get; set; }

        /// <summary>
        /// Gets the icon URL.
        /// </summary>
        public string IconUrl { get; set; }

        /// <summary>
        /// Gets whether the data source is generic.
        /// </summary>
        public bool IsGeneric { get; set; }

        /// <summary>
        /// Gets whether the data source is configured to block connecting to the from the cloud service.
        /// </summary>
        public bool IsConnectionRestricted { get; set; }

        /// <summary>
        /// Gets whether the data source has a valid license.
        /// </summary>
        public bool IsLicensed { get; set; }

        /// <summary>
        /// Gets whether the data source is part of the trial package and has available trial time left.
        /// </summary>
        public bool IsLicensedOrInTrialPeriod { get; set; }

        /// <summary>
        /// Gets whether the data source is configured to block CData data source creation.
        /// </summary>
        public bool IsCDataCreationBlocked { get; set; }

        /// <summary>
        /// Days of trial left for this data source, meaningful alongside IsLicensedOrInTrialPeriod.
        /// </summary>
        public int TrialPeriodDaysRemaining { get; set; }

        /// <summary>
        /// Gets the data source name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets the supported source versions.
        /// </summary>
        public string SourceVersions { get; set; }

        /// <summary>
        /// Gets whether the data source is in beta.
        /// </summary>
        public bool IsBeta { get; set; }

        /// <summary>
        /// Gets the version of the Data Source content.
        /// </summary>
        public string Version { get; set; }
    }
}
