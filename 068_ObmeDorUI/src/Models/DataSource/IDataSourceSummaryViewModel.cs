/*
 * Read-only summary of a data source for display: identity, gateway, query options, licensing and
 * trial state, and enabled flags.
 */
using System;
using Pelvazo.Attributes;
using Pelvazo.Collections;

namespace ObmeDor.UI.Models.DataSource
{
    [UsedInTypeScript]
    public interface IDataSourceSummaryViewModel
    {
        Guid Id { get; }
        Guid ParentId { get; }
        /// <summary>
        /// Nullable: null carries no gateway id.
        /// </summary>
        Guid? GatewayId { get; }
        bool IsQueryable { get; }
        /// <summary>
        /// Wrapped in Maybe, so it can be empty.
        /// </summary>
        Maybe<SourceQueryOptions> SourceQueryOptions { get; }
        bool IsOffline { get; }
        bool HasTableDescriptions { get; }
        string IconUrl { get; }
        string Code { get; }
        Guid ResourceId { get; }
        string Name { get; }
        string Description { get; }
        bool IsLicensed { get; }
        bool IsLicensedOrInTrialPeriod { get; }
        int TrialPeriodDaysRemaining { get; }
        bool UserDisabled { get; }
        bool Enabled { get; }
        bool HasCompanies { get; }
    }
}
