/*
 * Turns a pipeline's cube relationships into the warehouse foreign-key relationships to create in
 * the reporting database. Each cube relationship is resolved, kept only when its primary-key
 * pipeline is a reporting table that enforces uniqueness with every key column mapped, and
 * converted into up to two warehouse relationships. Each result carries a string id built from
 * table and column names, and results sharing an id are removed. The chain is lazy, so resolution,
 * filtering and logging run as the caller enumerates.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.Collections;
using ObmeDor.Core.Relational;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using Pelvazo.Primitives;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

[SingleInstance(As = new[] { typeof(IPipelineWarehouseRelationshipGenerator) })]
/// <summary>
/// This class is responsible for generating the relationships that must be stored in the reporting database in order to enable relationship optimization.
/// </summary>
public class PipelineWarehouseRelationshipGenerator : IPipelineWarehouseRelationshipGenerator
{
    private readonly ICompositeKeyColumnHelper _compositeKeyColumnHelper;
    private readonly IReportingRelationshipResolver _reportingRelationshipResolver;
    private readonly IPipelineEnforcesUniquenessJudge _pipelineEnforcesUniquenessJudge;

    public PipelineWarehouseRelationshipGenerator(
        ICompositeKeyColumnHelper compositeKeyColumnHelper,
        IReportingRelationshipResolver reportingRelationshipResolver,
        IPipelineEnforcesUniquenessJudge pipelineEnforcesUniquenessJudge)
    {
        _compositeKeyColumnHelper = compositeKeyColumnHelper;
        _reportingRelationshipResolver = reportingRelationshipResolver;
        _pipelineEnforcesUniquenessJudge = pipelineEnforcesUniquenessJudge;
    }

    // Each converted result is an (id, relationship) tuple; DistinctBy removes tuples that share
    // an id, and the final Select drops the id. Enumerating the result twice repeats the
    // resolution and the skip logging.
    public IEnumerable<WarehouseRelationship> GenerateWarehouseRelationships(IPipeline pipeline, ILogger logger)
    {
        return pipeline.CubeRelationships
            .SelectMany(r => _reportingRelationshipResolver.Resolve(pipeline, r))
            .Where(relationship => ShouldMaterializeRelationshipInWarehouse(relationship, logger))
            .SelectMany(relationship => ConvertToWarehouseRelationships(pipeline, relationship, logger))
            .DistinctBy(item => item.Item1)
            .Select(item => item.Item2);
    }

    // The first two rejections return false silently; only a key-column mismatch is logged, at
    // Information level.
    private bool ShouldMaterializeRelationshipInWarehouse(IResolvedReportingRelationship cubeRelationship, ILogger logger)
    {
        var primaryKeyPipeline = cubeRelationship.PrimaryKey;
        if (!primaryKeyPipeline.ForReporting || primaryKeyPipeline.GetDerivedMaterializationMode() != WarehouseMaterializationMode.Table)
        {
            return false;
        }

        if (!_pipelineEnforcesUniquenessJudge.WillEnforceUniqueness(primaryKeyPipeline))
        {
            return false;
        }

        var keyColumns = primaryKeyPipeline.WarehouseKeyColumns();

        // Check if all key columns are mapped in the relationship - this is important, because we use full outer joins for relating fact tables, so we cannot
        // rely on "null" still defaulting to -1, adn we cannot have null primary key columns in our table
        if (_compositeKeyColumnHelper.AllMappingsPresent(cubeRelationship.Mappings, keyColumns))
        {
            return true;
        }

        // The unmapped-column list picks the logged reason: a non-empty list names the missing
        // columns, while an empty one means the mappings outnumber the key columns.
        var notMappedColumns = _compositeKeyColumnHelper.AllUnmappedKeyColumns(cubeRelationship.Mappings, keyColumns);

        if (notMappedColumns.Count > 0)
        {
            // Each name has ] doubled and is wrapped in brackets, so a column a]b shows as [a]]b],
            // and the names are joined with comma-space.
            var columnNamesList = notMappedColumns
                .Select(c => c.Name.Database.Value.EscapeByDoubling("]"))
                .Select(n => "[" + n + "]")
                .Join(", ");
            AddCubeRelationshipContext(logger, cubeRelationship).Information(
                "Warehouse relationship {Relationship} materialization was skipped because some of the key columns on pipeline {PrimaryPipeline} are not mapped: {Columns}",
                cubeRelationship.Name,
                primaryKeyPipeline.Name.Display,
                columnNamesList);
        }
        else
        {
            AddCubeRelationshipContext(logger, cubeRelationship).Information(
                "Warehouse relationship {Relationship} materialization was skipped because the relationship has more mappings than there are key columns in pipeline {Pipeline}",
                cubeRelationship.Name,
                primaryKeyPipeline.Name.Display);
        }

        return false;
    }

    // The id uses only the WarehouseTableId.Table names, while the relationship itself keeps the
    // full table ids.
    private static (string, WarehouseRelationship) CreateWarehouseRelationshipTuple(IPipeline pipeline, IPipeline primaryKeyPipeline, IReadOnlyList<WarehouseRelationshipMapping> mappings)
    {
        var id = HashCubeRelationship(
            pipeline.WarehouseTableId.Table,
            primaryKeyPipeline.WarehouseTableId.Table,
            mappings);

        var warehouseRelationship = new WarehouseRelationship(
            pipeline.WarehouseTableId,
            primaryKeyPipeline.WarehouseTableId,
            mappings);
        return (id, warehouseRelationship);
    }

    // With more than one mapping, a single-column relationship from the helper's composite
    // foreign-key column to Pelvazo_Concatenated_PK is yielded before the type check. A mismatch
    // then suppresses only the column-by-column relationship, so two mappings give one or two
    // results and a single mapping gives zero or one.
    private IEnumerable<(string, WarehouseRelationship)> ConvertToWarehouseRelationships(IPipeline pipeline, IResolvedReportingRelationship cubeRelationship, ILogger logger)
    {
        var primaryKeyPipeline = cubeRelationship.PrimaryKey;
        var cubeMappings = cubeRelationship.Mappings;

        if (cubeMappings.Count > 1)
        {
            var primaryKeyColumnName = "Pelvazo_Concatenated_PK";
            var foreignKeyColumnName = _compositeKeyColumnHelper.GetCompositeForeignKeyColumnName(cubeRelationship);

            yield return CreateWarehouseRelationshipTuple(
                pipeline,
                primaryKeyPipeline,
                new[] { new WarehouseRelationshipMapping(foreignKeyColumnName, primaryKeyColumnName) });
        }

        if (!CheckColumnDataTypesMatch(pipeline, cubeMappings, AddCubeRelationshipContext(logger, cubeRelationship)))
        {
            yield break;
        }

        // Sorting by each primary-key column's position in the primary-key pipeline's Keys makes
        // the columns follow key order, whatever order the relationship lists them in.
        var mappings = cubeMappings
            .OrderBy(mapping => primaryKeyPipeline.Keys.IndexOf(mapping.PrimaryKey.Id))
            .Select(item => new WarehouseRelationshipMapping((string)item.ForeignKey.Name.Database, (string)item.PrimaryKey.Name.Database))
            .ToList();

        yield return CreateWarehouseRelationshipTuple(pipeline, primaryKeyPipeline, mappings);
    }

    // Stops at the first mapping whose foreign and primary DataType differ, logs it through the
    // context-enriched logger and returns false; an empty mapping list returns true.
    private static bool CheckColumnDataTypesMatch(
        IPipeline pipeline,
        IEnumerable<ResolvedReportingRelationshipMapping> columnMappings,
        ILogger logger)
    {
        foreach (var columnMapping in columnMappings)
        {
            if (!columnMapping.ForeignKey.DataType.Equals(columnMapping.PrimaryKey.DataType))
            {
                logger.Information(
                    "Warehouse relationship materialization was skipped due to unmatched foreign and primary key types. On pipeline \"{Pipeline}\", \"{ForeignKey}\" ({ForeignKeyType}) -> \"{PrimaryKey}\" ({PrimaryKeyType})",
                    pipeline.Name.Display.DefaultCultureValue,
                    columnMapping.ForeignKey.Name.Database,
                    columnMapping.ForeignKey.DataType,
                    columnMapping.PrimaryKey.Name.Database,
                    columnMapping.PrimaryKey.DataType);

                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Returns a hash that uniquely identifies a cube relationship. This is used to determine if a relationship that is being
    /// generated is a duplicate of a relationship that has already been generated, as the degenerate dimensions on child pipelines
    /// can end up as duplicates of each other if they have similar filters.
    /// </summary>
    private static string HashCubeRelationship(string fromPipeline, string toPipeline, IEnumerable<WarehouseRelationshipMapping> mappings)
    {
        // Sorting by FromColumn makes the id independent of mapping order. For example, mappings
        // B→Y and A→X from table F to table P give A_@_X_@_B_@_Y_@_F_@_P.
        return mappings
            .OrderBy(m => m.FromColumn)
            .SelectMany(m => new[] { m.FromColumn, m.ToColumn })
            .Append(fromPipeline)
            .Append(toPipeline)
            .Select(part => part.EscapeByDoubling("@"))
            .Join("_@_")
    ;
    }

    // Adds the primary-key pipeline's display name and a newline-separated "foreign -> primary"
    // list as scalar properties, so every skip message carries the relationship's columns.
    private static ILogger AddCubeRelationshipContext(ILogger logger, IResolvedReportingRelationship cubeRelationship)
    {
        var mappingDescriptions = cubeRelationship.Mappings.Select(mapping => $"{mapping.ForeignKey.Name} -> {mapping.PrimaryKey.Name}")
            .Join(System.Environment.NewLine);

        return logger
            .ForContext("PrimaryKeyPipeline", cubeRelationship.PrimaryKey.Name.Display, destructureObjects: false)
            .ForContext("CubeRelationshipMappings", mappingDescriptions, destructureObjects: false);
    }
}
