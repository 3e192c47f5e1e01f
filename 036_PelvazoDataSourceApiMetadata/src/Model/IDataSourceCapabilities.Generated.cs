/*
 * Describes what a data source can do through read-only flags and option objects; callers read
 * these and never set them. Most answers apply to the whole source. HasUntrustworthyTimestamp is
 * the one member that is asked per table id. UnfilterableTables lists table ids kept apart from
 * the IsFilterable flag.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Common.Schema;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public partial interface IDataSourceCapabilities
    {
        bool ProvidesAllRelationships { get; }
        /// <summary>
        /// Queryable support is an optional value. A filled Maybe carries the query options, so
        /// there is no separate boolean for it.
        /// </summary>
        Maybe<IQueryableOptions> IsQueryable { get; }
        bool IsFilterable { get; }
        IReadOnlyList<VirtualTableId> UnfilterableTables { get; }
        ITableDescriptionCapabilities TableDescriptions { get; }
        bool HasDefaultFilters { get; }
        bool HasUntrustworthyDataTypes { get; }
        bool HasFrequentDeletions { get; }
        bool HasKeys { get; }
        bool CanCompareColumnsWithColumns { get; }
        bool HasRelationships { get; }
        bool HasLookups { get; }
        bool HasCrossDataSourceKey { get; }
        bool HasCompositeTables { get; }
        ICompanyOptions CompanyOptions { get; }
        bool HasCollation { get; }
        bool HasSecurity { get; }
        bool HasAnalytics { get; }
        /// <summary>
        /// This is the only member that takes an argument, so its answer can differ from one table
        /// id to the next.
        /// </summary>
        bool HasUntrustworthyTimestamp(VirtualTableId tableId);
        Maybe<IInteractiveOAuthOptions> InteractiveOAuthOptions { get; }
        bool IncrementalFiltersOnly { get; }
        bool SupportsRowDeletes { get; }
    }
}
