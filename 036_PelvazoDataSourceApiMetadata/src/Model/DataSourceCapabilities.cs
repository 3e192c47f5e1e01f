/*
 * Immutable record of what a data source supports, built once from constructor arguments and read
 * through IDataSourceCapabilities. Most answers are flags stored as given. Querying and
 * interactive OAuth are Maybe values, and per-table facts come as lists. The
 * untrustworthy-timestamp list stays private and is queried per table through
 * HasUntrustworthyTimestamp, whereas unfilterable tables are exposed as the list itself.
 */
using System.Collections.Generic;
using System.Linq;

using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Common.Schema;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
  public class DataSourceCapabilities : IDataSourceCapabilities
  {
    /// <summary>
    /// Read only by HasUntrustworthyTimestamp. It holds a reference to the caller's list, so later
    /// changes to that list show through if the list is mutable.
    /// </summary>
    private readonly IReadOnlyList<VirtualTableId> _tablesWithUntrustworthyTimestamp;

    /// <summary>
    /// Assigns every argument without validation. The tableDescriptionCapabilities argument feeds
    /// the TableDescriptions property.
    /// </summary>
    public DataSourceCapabilities(
      bool providesAllRelationships,
      Maybe<IQueryableOptions> isQueryable,
      bool isFilterable,
      IReadOnlyList<VirtualTableId> unfilterableTables,
      ITableDescriptionCapabilities tableDescriptionCapabilities,
      bool hasDefaultFilters,
      bool hasUntrustworthyDataTypes,
      bool hasFrequentDeletions,
      bool hasKeys,
      bool canCompareColumnsWithColumns,
      bool hasRelationships,
      IReadOnlyList<VirtualTableId> tablesWithUntrustworthyTimestamp,
      bool hasLookups,
      bool hasCrossDataSourceKey,
      bool hasCompositeTables,
      bool hasCollation,
      bool hasSecurity,
      bool hasAnalytics,
      Maybe<IInteractiveOAuthOptions> interactiveOAuthOptions,
      bool incrementalFiltersOnly,
      bool supportsRowDeletes,
      ICompanyOptions companyOptions
    )
    {
      _tablesWithUntrustworthyTimestamp = tablesWithUntrustworthyTimestamp;
      ProvidesAllRelationships = providesAllRelationships;
      IsQueryable = isQueryable;
      IsFilterable = isFilterable;
      UnfilterableTables = unfilterableTables;
      TableDescriptions = tableDescriptionCapabilities;
      HasDefaultFilters = hasDefaultFilters;
      HasUntrustworthyDataTypes = hasUntrustworthyDataTypes;
      HasFrequentDeletions = hasFrequentDeletions;
      HasKeys = hasKeys;
      CanCompareColumnsWithColumns = canCompareColumnsWithColumns;
      HasRelationships = hasRelationships;
      HasLookups = hasLookups;
      HasCrossDataSourceKey = hasCrossDataSourceKey;
      HasCompositeTables = hasCompositeTables;
      CompanyOptions = companyOptions;
      HasCollation = hasCollation;
      HasSecurity = hasSecurity;
      HasAnalytics = hasAnalytics;
      InteractiveOAuthOptions = interactiveOAuthOptions;
      IncrementalFiltersOnly = incrementalFiltersOnly;
      SupportsRowDeletes = supportsRowDeletes;
    }

    public bool ProvidesAllRelationships { get; }

    public Maybe<IQueryableOptions> IsQueryable { get; }
    public bool IsFilterable { get; }
    /// <summary>
    /// Returned as passed in, so membership checks against it are left to the caller, unlike the
    /// timestamp list.
    /// </summary>
    public IReadOnlyList<VirtualTableId> UnfilterableTables { get; }
    public ITableDescriptionCapabilities TableDescriptions { get; }

    public bool HasDefaultFilters { get; }
    public bool HasUntrustworthyDataTypes { get; }
    public bool HasFrequentDeletions { get; }
    public bool HasKeys { get; }
    public bool CanCompareColumnsWithColumns { get; }
    public bool HasRelationships { get; }
    public bool HasLookups { get; }
    public bool HasCrossDataSourceKey { get; }
    public bool HasCompositeTables { get; }
    public ICompanyOptions CompanyOptions { get; }
    public bool HasCollation { get; }
    public bool HasSecurity { get; }
    public bool HasAnalytics { get; }
    /// <summary>
    /// Scans the list linearly with LINQ Contains, using VirtualTableId's default equality. A table
    /// matches only if it equals some element, and an empty list gives false for every table.
    /// </summary>
    public bool HasUntrustworthyTimestamp(VirtualTableId tableId) => _tablesWithUntrustworthyTimestamp.Contains(tableId);
    public Maybe<IInteractiveOAuthOptions> InteractiveOAuthOptions { get; }
    public bool IncrementalFiltersOnly { get; }
    public bool SupportsRowDeletes { get; }
  }
}
