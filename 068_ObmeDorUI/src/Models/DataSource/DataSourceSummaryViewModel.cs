/*
 * Carries a data source's summary for the client: identity and parent links, gateway, licensing
 * and trial state, enabled flags, and capability flags taken from package metadata.
 * DataSourceSummaryViewModelFactory.Create fills these properties after the inherited resource
 * fields have been populated. The explicit IDataSourceSummaryViewModel members at the end read the
 * inherited icon URL, resource id, name and description, so the interface exposes the base values.
 */
using System;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.DataSources;
using Pelvazo.Web.Core.Models;

namespace ObmeDor.UI.Models.DataSource
{
    [UsedInTypeScript]
    public class DataSourceSummaryViewModel: ResourceReferenceViewModel, IDataSourceSummaryViewModel
    {
        public Guid Id { get; set; }

        public Guid ParentId { get; set; }

        public Guid ModelResourceId { get; set; }

        public Guid? GatewayId { get; set; }

        public bool IsQueryable { get; set; }

        /// <summary>
        /// Keeps its default, as do IsQueryable, HasTableDescriptions and HasCompanies, when the
        /// factory finds no package for the data source.
        /// </summary>
        public Maybe<SourceQueryOptions> SourceQueryOptions { get; set; }

        public bool IsOffline { get; set; }

        public bool HasTableDescriptions { get; set; }

        public bool ShouldDisplaySchema { get; set; }

        public string Code { get; set; }

        public bool Enabled { get; set; }

        public bool IsLicensed { get; set; }

        public bool IsLicensedOrInTrialPeriod { get; set; }

        public int TrialPeriodDaysRemaining { get; set; }

        public bool UserDisabled { get; set; }

        public string DataSourcePackageId { get; set; }
        public Maybe<DisabledOnExpressionViewModel> DisabledInCloud { get; set; }
        public bool HasCompanies { get; set; }

        string IDataSourceSummaryViewModel.IconUrl => base.IconUrl;
        Guid IDataSourceSummaryViewModel.ResourceId => base.ResourceId;
        string IDataSourceSummaryViewModel.Name => base.Name;
        string IDataSourceSummaryViewModel.Description => base.Description;
    }
}
