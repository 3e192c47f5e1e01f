using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models
{
    /// <summary>
    /// Represents a solution as available for installation.
    /// </summary>
    [UsedInTypeScript]
    public class AvailableSolutionViewModel
    {
        /// <summary>
        /// Gets the solution identifier.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Gets the name of the solution.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets the license key of the solution.
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Gets the icon URL of the solution.
        /// </summary>
        public string IconUrl { get; set; }

        /// <summary>
        /// Gets the full description of the solution.
        /// </summary>
        public string FullDescription { get; set; }

        /// <summary>
        /// Gets whether the user has a valid license to use this solution.
        /// </summary>
        public bool IsLicensed { get; set; }

        /// <summary>
        /// Copied straight from the content's RequiresLicense flag by the converter, and always
        /// false for locally installed solutions.
        /// </summary>
        public bool IsUsableForLiteSolutions { get; set; }

        /// <summary>
        /// Gets a link to the help topic. 
        /// </summary>
        public string HelpUrl { get; set; }

        /// <summary>
        /// Gets the version of the Solution content.
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Gets the release date of the solution.
        /// </summary>
        public DateTime ReleaseDate { get; set; }

        /// <summary>
        /// Gets the release notes of the solution.
        /// </summary>
        public string Notes { get; set; }

        /// <summary>
        /// Gets the modules provided by the solution.
        /// </summary>
        public IEnumerable<string> Modules { get; set; } = Enumerable.Empty<string>();

        /// <summary>
        /// Gets the data sources required by the solution.
        /// </summary>
        public IEnumerable<string> DataSourcePackageIds { get; set; } = Enumerable.Empty<string>();

        /// <summary>
        /// Gets the categories of the solution.
        /// </summary>
        public IEnumerable<string> Categories { get; set; } = Enumerable.Empty<string>();

        /// <summary>
        /// Gets the reporting capabilities of the solution.
        /// </summary>
        public IEnumerable<SolutionReportingCapabilities> Reporting { get; set; } = Enumerable.Empty<SolutionReportingCapabilities>();

        /// <summary>
        /// Gets the source version required for automated e2e testing
        /// </summary>
        public IEnumerable<string> SourceVersions { get; set; } = Enumerable.Empty<string>();

        /// <summary>
        /// Gets the organization this solution is from.
        /// </summary>
        public string Publisher { get; set; }

        /// <summary>
        /// Gets the release status of this solution.
        /// </summary>
        public ReleaseStatus ReleaseStatus { get; set; }

        /// <summary>
        /// Gets whether this solutions is eligible for upgrading through auto-deploy only.
        /// </summary>
        public bool IsAutoDeployOnly { get; set; }

        /// <summary>
        /// Gets the group this solution belongs to.
        /// </summary>
        public string Group { get; set; }
    }
}
