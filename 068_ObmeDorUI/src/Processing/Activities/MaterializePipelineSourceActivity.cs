/*
 * Describes a child activity that materializes one source job. Its details list the pipeline name,
 * the incremental-load flag, row metrics, the data source and the source table. The job is matched
 * over four shapes: table loader, query loader, a third shape and a data entry shape. Each helper
 * decides what its shape can supply, and a shape with nothing to offer yields null or a default.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.UI.ActivityLogging;
using ObmeDor.UI.Processing.Activities;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Processing.Activities;

public class MaterializePipelineSourceActivity(IParentActivity parent, IMaterializeSourceJob materializeSourceJob) : ParentedActivity(parent)
{
  private IMaterializeSourceJob materializeSourceJob = materializeSourceJob;

  protected override string PartialName => "Materialize Pipeline Source";

  /// <summary>
  /// The two appended details are null for job shapes that lack them, which is why NotNull runs
  /// before the array is built.
  /// </summary>
  protected override IReadOnlyList<IActivityDetail> PartialDetails =>
    new PipelineActivityDetailsProvider(this.materializeSourceJob.Pipeline).Details
    .Concat(this.GetLoadDetails())
    .Append(this.CreateDataSourceDetail())
    .Append(this.CreateSourceTableDetail())
    .NotNull()
    .ToArray();

  private IEnumerable<IActivityDetail> GetLoadDetails()
  {
    // A bool formatted with the invariant culture always reads "True" or "False", whatever the UI
    // locale.
    yield return new ActivityDetail("Incremental load", this.IsIncremental().ToString(CultureInfo.InvariantCulture));
    // The metrics are computed once and deconstructed, so both rows come from the same result.
    var (rowsCopied, rowsPerSecond) = this.GetMetrics();
    yield return new ActivityDetail("Rows copied", rowsCopied.ToString(CultureInfo.InvariantCulture));
    yield return new ActivityDetail("Rows/second", rowsPerSecond.ToString(CultureInfo.InvariantCulture));
  }

  /// <summary>
  /// Only table and query loader jobs name a data source, and both read it from a different place
  /// on the job.
  /// </summary>
  private ActivityDetail? CreateDataSourceDetail() => materializeSourceJob.Match
  (
    table => new ActivityDetail("Data Source", table.DataSupplier.DataSource.Name),
    query => new ActivityDetail("Data Source", query.DataSource.Name),
    _ => null,
    _ => null
  );

  /// <summary>
  /// The explicit type argument gives the method group and the null-returning lambdas one shared
  /// result type. Only table loader jobs have a source table.
  /// </summary>
  private ActivityDetail? CreateSourceTableDetail() => materializeSourceJob.Match<ActivityDetail?>
  (
    CreateTableLoaderSourceTableDetail,
    _ => null,
    _ => null,
    _ => null
  );

  /// <summary>
  /// A missing IncrementalLoad setting counts as false, and the third shape is always reported as
  /// not incremental.
  /// </summary>
  private bool IsIncremental() => materializeSourceJob.Match
  (
    table => table.MaterializeInfo.IncrementalLoad ?? false,
    query => query.MaterializeInfo.IncrementalLoad ?? false,
    _ => false,
    dataEntry => dataEntry.MaterializeInfo.IncrementalLoad ?? false
  );

  /// <summary>
  /// Table and query jobs share the loader metrics helper, while the other two shapes compute
  /// single metrics from their nested info. Any null outcome falls back to (0, 0), so both rows
  /// always show numbers.
  /// </summary>
  private (long RowsCopied, long RowsPerSecond) GetMetrics() => this.materializeSourceJob.Match
  (
    table => CalculatorFromDataSourceMetrics(table),
    query => CalculatorFromDataSourceMetrics(query),
    date => date.MaterializeInfo.MaterializeInfo.Safe(MaterializeMetricsHelper.CalculateSingleMetrics),
    dataEntry => dataEntry.MaterializeInfo.MaterializeInfo.Safe(MaterializeMetricsHelper.CalculateSingleMetrics)
  ) ?? (RowsCopied: 0, RowsPerSecond: 0);

  /// <summary>
  /// Returns null when no load info is recorded. Otherwise the single or the partitioned
  /// calculation is chosen by which case the load info holds.
  /// </summary>
  private static (long RowsCopied, long RowsPerSecond)? CalculatorFromDataSourceMetrics(IMaterializeFromDataSourceLoaderSourceJob queryJob)
  {
    var loadInfo = queryJob.MaterializeInfo.LoadInfo;
    if (loadInfo is not null)
    {
      return loadInfo.Value.Match
      (
        single => MaterializeMetricsHelper.CalculateSingleMetrics(single),
        partitions => MaterializeMetricsHelper.CalculatePartitionMetrics(partitions)
      );
    }
    return null;
  }

  private static ActivityDetail CreateTableLoaderSourceTableDetail(IMaterializeFromDataSourceTableLoaderSourceJob tableJob)
  {
    var sourceTable = tableJob.DataSupplier.SourceTable;
    return new ActivityDetail("Source Table", $"{sourceTable.Schema}.{sourceTable.Table}");
  }
}
