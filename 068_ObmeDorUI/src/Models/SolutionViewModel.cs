/*
 * Wraps a solution resource for editing in the UI. Whether the user may change the solution is
 * decided once, in the constructor, from the active license for the solution's name. Most setters
 * consult that flag and throw a SecurityException before writing to the resource. Getters pass
 * resource values through, and data sources are reshaped into sorted anonymous objects.
 */
using Pelvazo.Attributes;
using GarmeFen.Core.Security;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Text;

namespace ObmeDor.UI.Models
{
    public class SolutionViewModel : ResourceViewModel<SolutionResource>
    {
        private readonly bool _userCanUpdateSolution;

        public SolutionViewModel([NotNull]SolutionResource solution) : base(solution)
        {
            // The flag is never refreshed, so a license change after construction is not seen by
            // this instance.
            _userCanUpdateSolution = StaticSolutionsLicensingProvider.Current.CanBeModifiedByActiveLicense(solution.Properties.SolutionName);
        }

        public Guid ResourceId => Resource.Id;

        public DateTime UpdateTime => Resource.UpdateTime;

        /// <summary>
        /// UpdatedBy is null when the resource has no updating user.
        /// </summary>
        public string UpdatedBy => Resource.UpdatedBy?.Name;

        public Guid PrimaryDataSourceId
        {
            get
            {
                return Resource.PrimaryDataSourceId;
            }
            set
            {
                this.ThrowIfNotPermitted();
                Resource.PrimaryDataSourceId = value;
            }
        }

        public string PublisherKey => Resource.PublisherKey;

        public string PublisherName => Resource.PublisherName;

        public string Version
        {
            get
            {
                return Resource.Version;
            }
            set
            {
                this.ThrowIfNotPermitted();
                // Round-tripping through System.Version normalizes the text, so "01.2.3" is stored
                // as "1.2.3". Text that does not parse throws before the resource changes.
                Resource.Version = new Version(value).ToString();
            }
        }

        public bool HasIcon => Resource.UploadedIcon != null;

        public Guid? DevelopmentFolderId
        {
            get
            {
                return Resource.DevelopmentFolderResourceReference.Id;
            }
            set
            {
                // A null value leaves the existing folder reference in place. A value builds a new
                // reference from the id, passing null as the second argument.
                if (value.HasValue)
                {
                    Resource.DevelopmentFolderResourceReference =
                        new ResourceReference<Folder>(value.Value, null);
                }
            }
        }

        /// <summary>
        /// Each data source becomes an anonymous object. The id, name and packageId keys are
        /// lower-cased, while Description and CleanOnUpdate keep their member names. Compatible
        /// packages are copied into a list, and rows are sorted by name.
        /// </summary>
        public IEnumerable<object> DataSources => 
            Resource.DataSources
            .Select(ds => new
            {
                id = ds.Id.ToString(), 
                name = ds.Name,
                ds.Description,
                compatibleDataSourcePackages = ds.CompatibleDataSourcePackages.ToList(),
                packageId = ds.PackageId,
                ds.CleanOnUpdate
            })
            .OrderBy(ds => ds.name);

        public IEnumerable<string> Modules => Resource.Modules;

        public IEnumerable<string> SupportedSourceVersions => Resource.SupportedSourceVersions;

        public bool ShouldLicense
        {
            get
            {
                return Resource.ShouldLicense;
            }
            set
            {
                this.ThrowIfNotPermitted();
                Resource.ShouldLicense = value;
            }
        }

        public string HelpUrl
        {
            get
            {
                return Resource.HelpUrl;
            }
            set
            {
                this.ThrowIfNotPermitted();
                Resource.HelpUrl = value;
            }
        }

        public string SolutionNameForLicensing
        {
            get
            {
                return Resource.SolutionNameForLicensing;
            }
            set
            {
                this.ThrowIfNotPermitted();
                Resource.SolutionNameForLicensing = value;
            }
        }

        private void ThrowIfNotPermitted()
        {
            // Relies on the flag captured at construction rather than checking the license again.
            if (!this._userCanUpdateSolution)
            {
                throw new SecurityException(
                    "Current user does not have permission to modify the solution",
                    ModellerText.NoPermissionToModifySolution);
            }
        }

        public bool HasContent => Resource.ModelContent.IsNotEmpty();

        public bool IsPersisted => Resource.IsPersisted;

        public bool UserCanUpdateSolution => this._userCanUpdateSolution;

        /// <summary>
        /// Both flags test whether the resource's reporting capabilities include the named
        /// capability.
        /// </summary>
        public bool UnifiedDataLayerEnabled => Resource.ReportingCapabilities.Contains(Resources.SolutionReportingCapabilities.UnifiedDataLayer);

        public bool IncludePelvazoAnalytics => Resource.ReportingCapabilities.Contains(Resources.SolutionReportingCapabilities.PELVAZOAnalytics);
    }
}
