using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Autofac.AttributeExtensions;

using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.Relational.Profiling;

/// <summary>
/// Primary implementation of <see cref="IPrimaryKeyDetector"/> that combines column profiling,
/// candidate detection, and scoring to identify primary key columns in staging tables.
/// </summary>
/// <remarks>
/// This service orchestrates the key detection process through these steps:
/// 1. Detect candidate columns using <see cref="IKeyCandidateDetector"/>
/// 2. Profile each candidate using <see cref="IColumnDataInfoProvider"/>
/// 3. Score candidates using <see cref="IKeyCandidateScorer"/>
/// 4. Return the first-ranked candidate with a positive score as the primary key
/// </remarks>
[SingleInstance(As = [typeof(IPrimaryKeyDetector)])]
public class PrimaryKeyDetector : IPrimaryKeyDetector
{
    private readonly IColumnProfiler _columnProfiler;

    /// <summary>
    /// Initializes a new instance of the <see cref="PrimaryKeyDetector"/> class.
    /// </summary>
    /// <param name="columnProfiler">The column profiler used to analyze column data characteristics.</param>
    public PrimaryKeyDetector(IColumnProfiler columnProfiler)
    {
        _columnProfiler = columnProfiler;
    }

    /// <summary>
    /// Creates a candidate scorer with the specified minimum row requirement.
    /// </summary>
    /// <param name="options">The detection options containing the minimum rows threshold.</param>
    /// <returns>An <see cref="IKeyCandidateScorer"/> instance.</returns>
    protected virtual IKeyCandidateScorer CreateCandidateScorer(KeyDetectionOptions options)
    {
        return new KeyCandidateScorer(options.MinRows);
    }

    /// <summary>
    /// Creates a candidate detector with the specified data type filtering.
    /// </summary>
    /// <param name="options">The detection options containing the data types to detect.</param>
    /// <returns>An <see cref="IKeyCandidateDetector"/> instance.</returns>
    protected virtual IKeyCandidateDetector CreateCandidateDetector(KeyDetectionOptions options)
    {
        return new KeyCandidateDetector(options.DataTypesToDetect);
    }

    /// <summary>
    /// Creates a column data info provider for the specified staging data.
    /// </summary>
    /// <param name="stepDataInfo">The staging schema description for the target table.</param>
    /// <returns>An <see cref="IColumnDataInfoProvider"/> instance.</returns>
    protected virtual IColumnDataInfoProvider CreateColumnDataInfoProvider(IStepDataInfo stepDataInfo)
    {
        return new ColumnDataInfoProvider(_columnProfiler, stepDataInfo);
    }

    /// <summary>
    /// Returns null when no candidate ends with a positive score, including when no column passes
    /// the data type filter.
    /// </summary>
    public IColumn? DetectKeyColumn(
        IPipeline pipeline,
        KeyDetectionOptions options,
        IWarehouseCommandExecutor executor,
        ITableId table,
        CancellationToken cancellationToken)
    {
        // Only options is checked here; pipeline is dereferenced just below without a guard.
        if (options == null) throw new ArgumentNullException(nameof(options));

        // Candidates come from the staging schema, while their profiles are read through the
        // loader's DataInfo, so both must describe the same staging table.
        var stagingSchema = pipeline.Loader.StagingSchema;
        var candidateDetector = CreateCandidateDetector(options);
        var candidateScorer = CreateCandidateScorer(options);

        // Step 1: Detect candidate columns based on data type
        var candidateColumns = candidateDetector.DetectCandidates(stagingSchema.Columns).ToList();

        // Step 2: Retrieve detailed statistics for the detected column candidates
        IEnumerable<ColumnWithDataInfo> keyCandidates = CreateKeyCandidates(candidateColumns, pipeline, executor, table, cancellationToken);

        // Step 3: Rank candidates by their suitability as keys
        var winner = keyCandidates
            .Select(candidateScorer.ScoreCandidate)
            .Where(sc => sc.Score > 0)
            .OrderBy(sc => sc.Score)
            .Select(sc => sc.Column)
            .FirstOrDefault();

        // Step 4: Return the first-ranked candidate as the primary key
        return winner?.Column;
    }

    /// <summary>
    /// Creates detailed key candidates by retrieving column statistics for the provided columns.
    /// </summary>
    /// <param name="columns">The columns to analyze.</param>
    /// <param name="pipeline">The pipeline containing the column metadata.</param>
    /// <param name="executor">The warehouse command executor.</param>
    /// <param name="table">The staging table identifier.</param>
    /// <param name="cancellationToken">Cancellation token for the operation.</param>
    /// <returns>A collection of key candidates with their statistics.</returns>
    private IEnumerable<ColumnWithDataInfo> CreateKeyCandidates(
        IEnumerable<IColumn> columns,
        IPipeline pipeline,
        IWarehouseCommandExecutor executor,
        ITableId table,
        CancellationToken cancellationToken)
    {
        // One provider is created per call and shared by all candidate columns of this table.
        var columnDataInfoProvider = CreateColumnDataInfoProvider(pipeline.Loader.DataInfo);

        foreach (var column in columns)
        {
            // Runs once for each candidate column, on demand, while the ranking query pulls items.
            var profile = columnDataInfoProvider.GetDataInfoProfileIfNeeded(column, table, executor, cancellationToken);
            yield return new ColumnWithDataInfo(column, profile);
        }
    }
}
