using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics;
using System.Linq;
using System.Threading;

using Autofac.AttributeExtensions;

using Serilog;

using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Warehouse;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.Expressions;

namespace ObmeDor.Core.Relational.Profiling;

/// <summary>
/// Represents a potential relationship between two columns with cardinality and join characteristics.
/// </summary>
/// <remarks>
/// <para>
/// This record captures statistical information about a relationship candidate, including:
/// </para>
/// <list type="bullet">
/// <item><description>Cardinality indicators (one-to-many, many-to-one, etc.)</description></item>
/// <item><description>Join match percentages showing data overlap between columns</description></item>
/// <item><description>Primary key status for each column in the relationship</description></item>
/// <item><description>Calculated strength score to rank relationship candidates</description></item>
/// </list>
/// <para>
/// Instances are created by the <see cref="IRelationshipCandidateProfiler"/> service after analyzing data statistics
/// of previewed relationship candidates, using both schema information and actual data distribution.
/// </para>
/// </remarks>
[DebuggerDisplay("{FromTableName}.{FromColumn.Name.Database} -> {ToTableName}.{ToColumn.Name.Database}")]
public record ProfiledRelationshipCandidate(
    IPipeline FromPipeline,
    string FromTableName,
    IColumn FromColumn,
    bool FromColumnIsKey,
    IPipeline ToPipeline,
    string ToTableName,
    IColumn ToColumn,
    bool ToColumnIsKey,
    long IntersectionsCount,
    ColumnDataInfo FromProfile,
    ColumnDataInfo ToProfile)
{
    public ProfiledRelationshipCandidate(
        PreviewedRelationshipCandidate candidate,
        long IntersectionsCount,
        ColumnDataInfo FromProfile,
        ColumnDataInfo ToProfile)
        : this(
            candidate.FromPipeline,
            candidate.FromTableName,
            candidate.FromColumn,
            candidate.FromColumnIsKey,
            candidate.ToPipeline,
            candidate.ToTableName,
            candidate.ToColumn,
            candidate.ToColumnIsKey,
            IntersectionsCount,
            FromProfile,
            ToProfile)
    {
    }

    /// <summary>
    /// Determines if both the source and target columns are part of a primary key.
    /// </summary>
    public bool BothInPrimaryKey => ToColumnIsKey && FromColumnIsKey;
}

/// <summary>
/// Registered as a single instance, so its fields are shared by every call and thread.
/// </summary>
[SingleInstance(As = [typeof(IRelationshipCandidateProfiler)])]
internal class RelationshipCandidateProfiler : IRelationshipCandidateProfiler
{
    private readonly IPipelinesColumnDataInfoProvider _columnDataInfoProvider;
    private readonly DegreeOfParallelismSetting _degreeOfParallelismSetting;

    public RelationshipCandidateProfiler(
        IPipelinesColumnDataInfoProvider columnDataInfoProvider,
        DegreeOfParallelismSetting degreeOfParallelismSetting)
    {
        _columnDataInfoProvider = columnDataInfoProvider;
        _degreeOfParallelismSetting = degreeOfParallelismSetting;
    }

    public IReadOnlyList<ProfiledRelationshipCandidate> ProfileCandidates(
        IEnumerable<PreviewedRelationshipCandidate> previewedCandidates,
        IWarehouseCommandExecutor commandExecutor,
        ILogger logger,
        CancellationToken cancellationToken)
    {
        logger.Debug("Starting data profiling");

        // PLINQ does not keep input order without AsOrdered, so the returned list may be in a
        // different order from previewedCandidates. Each candidate can run warehouse queries on
        // its own thread through the one shared commandExecutor.
        var profilingResults = previewedCandidates.AsParallel()
            .WithDegreeOfParallelism((int)_degreeOfParallelismSetting)
            .Select(c => CreateProfiledRelationshipCandidate(commandExecutor, c, cancellationToken))
            .ToList();

        logger.Debug("Data profiling completed");

        return profilingResults;
    }

    private ProfiledRelationshipCandidate CreateProfiledRelationshipCandidate(
        IWarehouseCommandExecutor commandExecutor,
        PreviewedRelationshipCandidate previewedCandidate,
        CancellationToken cancellationToken)
    {
        // Both columns are profiled before the join query, because their distinct counts decide
        // whether the join is run at all.
        var toProfile = _columnDataInfoProvider
            .GetDataInfoProfileIfNeeded(previewedCandidate.ToColumn, previewedCandidate.ToPreviewStagingTableId, previewedCandidate.ToPipeline, commandExecutor, cancellationToken);

        var fromProfile = _columnDataInfoProvider
            .GetDataInfoProfileIfNeeded(previewedCandidate.FromColumn, previewedCandidate.FromPreviewStagingTableId, previewedCandidate.FromPipeline, commandExecutor, cancellationToken);

        // If either side has no distinct values, the join would match nothing, so the query is
        // skipped and zero is recorded. An Empty profile counts as no data here.
        bool noData = fromProfile.DistinctCount == 0 || toProfile.DistinctCount == 0;

        var intersectionsCount = noData
            ? 0
            : GetIntersectionCount(
                previewedCandidate,
                commandExecutor,
                previewedCandidate.FromPreviewStagingTableId,
                previewedCandidate.ToPreviewStagingTableId,
                cancellationToken);

        return new ProfiledRelationshipCandidate(previewedCandidate, intersectionsCount, fromProfile, toProfile);
    }

    private static long GetIntersectionCount(
        PreviewedRelationshipCandidate candidate,
        IWarehouseCommandExecutor commandExecutor,
        ITableId fromTable,
        ITableId toTable,
        CancellationToken cancellationToken)
    {
        var fromQTable = new QTable(fromTable);
        var toQTable = new QTable(toTable);
        // Build the intersection count query
        var selectQuery = new QSelect(fromQTable);

        // Aggregate the values of the from column
        var fromColumn = new QColumn((string)candidate.FromColumn.Name.Database) { Table = fromQTable };
        // COUNT over the from column after the inner join counts joined row pairs where that
        // column is not null, not distinct values. For example, a value found in 2 source rows and
        // 3 target rows adds 6.
        var countColumn = new QExpressionColumn(new QAggregateExpression(fromColumn, AggregationFunction.Count), (string)candidate.FromColumn.Name.Database);
        selectQuery.AddColumn(countColumn);

        // Add join to to table
        var toColumn = new QColumn((string)candidate.ToColumn.Name.Database) { Table = toQTable };
        // The inner join keeps only rows whose from and to values are equal, so rows with no match
        // add nothing to the count.
        var joinToTable = new QJoin(toQTable, QJoinType.Inner);
        var joinCondition = new QTwoExpressionConstraint(fromColumn, ConstraintOperator.Equals, toColumn);
        joinToTable.AddConstraint(joinCondition);

        selectQuery.AddJoinStatement(joinToTable);

        // This unboxes the scalar, so the executor must return a boxed long. Any other numeric
        // type throws InvalidCastException.
        return (long)commandExecutor.ExecuteScalar(selectQuery, cancellationToken);
    }
}
