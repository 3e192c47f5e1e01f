/*
 * Sums the row counts of pipelines' staging tables and turns warehouse failures into empty results
 * instead of exceptions. The batch method gets every pipeline's staging table ids, asks the
 * warehouse for all their counts in one call, and then sums the counts back per pipeline. The
 * single-pipeline method does the same for one pipeline. Both use AggregateRowCounts for the
 * summing rules.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.IncrementalLoad
{
  [SingleInstance(As = new[] { typeof(IPipelineStagingRowCountsProvider) })]
  internal class PipelineStagingRowCountsProvider : IPipelineStagingRowCountsProvider
  {
    public PipelineStagingRowCountsProvider(IPipelineStagingTableIdsProvider stagingTableIdsProvider)
    {
      _stagingTableIdsProvider = stagingTableIdsProvider;
    }

    public IReadOnlyDictionary<DomainObjectId, long?> CombinedStagingRowCountsSafe(IWarehouseCommandExecutor commandExecutor, CancellationToken cancellationToken)
    {
      IReadOnlyDictionary<ITableId, long?> allRowCounts;
      IReadOnlyDictionary<DomainObjectId, IReadOnlyList<ITableId>> idsPerPipeline;
      try
      {
        idsPerPipeline = _stagingTableIdsProvider.GetStagingTableIds(commandExecutor, cancellationToken);
        // Flattening every pipeline's ids lets the warehouse be queried once instead of once per
        // pipeline.
        var ids = idsPerPipeline.SelectMany(kv => kv.Value).ToArray();
        allRowCounts = commandExecutor.GetTableRowCounts(ids, cancellationToken);
      }
      catch (WarehouseException)
      {
        // A WarehouseException raised while listing tables or counting rows yields an empty map,
        // so callers see no pipelines rather than an error.
        return new Dictionary<DomainObjectId, long?>();
      }

      return idsPerPipeline.ToDictionary(kv => kv.Key, kv => AggregateRowCounts(kv.Value, allRowCounts));
    }

    public long? CombinedStagingRowCountSafe(IPipeline pipeline, IWarehouseCommandExecutor commandExecutor, CancellationToken cancellationToken)
    {
      try
      {
        var stagingTables = _stagingTableIdsProvider.GetStagingTableIds(pipeline, commandExecutor, cancellationToken);
        var allRowCounts = commandExecutor.GetTableRowCounts(stagingTables, cancellationToken);

        return AggregateRowCounts(stagingTables, allRowCounts);
      }
      catch(WarehouseException)
      {
        // A warehouse failure yields null, the same result as a pipeline whose tables have no
        // counts.
        return null;
      }
    }

    // Tables missing from the counts, or with null counts, are skipped, and if none remain the
    // result is null rather than zero. For example, counts of 5, null and 7 give 12.
    private static long? AggregateRowCounts(IEnumerable<ITableId> stagingTables, IReadOnlyDictionary<ITableId, long?> allRowCounts)
    {
      var rowCounts = stagingTables.Select(t => allRowCounts.Get(t)).NotNull().NullIfEmpty();
      if(rowCounts == null)
        return null;

      try
      {
        // LINQ's Sum over longs runs checked, so a total beyond the long range throws, and the
        // catch below turns it into long.MaxValue.
        return rowCounts.Sum();
      }
      catch(OverflowException)
      {
        return long.MaxValue;
      }
    }

    private readonly IPipelineStagingTableIdsProvider _stagingTableIdsProvider;
  }
}
