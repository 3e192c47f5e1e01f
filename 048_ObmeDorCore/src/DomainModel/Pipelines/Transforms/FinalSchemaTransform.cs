/*
 * Builds the final warehouse table schema for a pipeline: its columns, any unique constraint, and
 * flags taken from whether columnar-store tables are enabled. The shape depends on two checks. The
 * first is whether the injected judge says the pipeline will enforce uniqueness. The second is
 * whether the schema contains the reserved concatenated-key column. Keys are either flagged on the
 * pipeline's own key columns, collapsed onto the concatenated column with a separate unique
 * constraint, or dropped entirely. GetSchemaColumns repeats the same three-way choice, so the
 * column lists from the two entry points always match.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms;

using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using DomainModel.Pipelines.Results;
using DomainModel.Pipelines.Steps;
using DomainModel.Processing;
using Steps;
using Helpers;
using Processing;
using Results;
using Settings;
using Core.Relational;
using Pelvazo.Collections;

[SingleInstance(As = new[] { typeof(IFinalSchemaTransform) })]
public class FinalSchemaTransform : IFinalSchemaTransform
{
    public FinalSchemaTransform(IPipelineEnforcesUniquenessJudge pipelineEnforcesUniquenessJudge)
    {
        this.pipelineEnforcesUniquenessJudge = pipelineEnforcesUniquenessJudge;
    }

    public WarehouseTableSchema GetSchema(
        IPipeline pipeline,
        IPipelineTableSchema schema,
        ModelProcessOptions modelProcessOptions)
    {
        // Without enforced uniqueness no column is flagged as primary key and no constraint is
        // emitted, whatever the pipeline's keys are.
        if (pipelineEnforcesUniquenessJudge.WillEnforceUniqueness(pipeline))
        {
            if (!schema.Columns.Any(IsCompositePkColumn))
            {
                // Plain keys need no separate constraint because each key column is flagged
                // directly. The third argument is the negation of the columnar-store setting,
                // while the other two branches pass false.
                return new WarehouseTableSchema(
                    WarehouseSchemaForNormalPk(pipeline, schema),
                    Constraints: Array.Empty<WarehouseTableUniqueConstraint>(),
                    !modelProcessOptions.ColumnarStoreTablesEnabled(),
                    modelProcessOptions.ColumnarStoreTablesEnabled());
            }

            // When a concatenated key column exists, it alone becomes the primary key. The real
            // key columns are instead grouped into one unique constraint.
            return new(
                WarehouseSchemaForCompositePk(pipeline, schema),
                new[] { CreatePkConstraint(pipeline, schema, modelProcessOptions) },
                false,
                modelProcessOptions.ColumnarStoreTablesEnabled());
        }

        return new(
            WarehouseSchemaForNoPk(pipeline, schema),
            Array.Empty<WarehouseTableUniqueConstraint>(),
            false,
            modelProcessOptions.ColumnarStoreTablesEnabled());
    }

    public IReadOnlyList<WarehouseTableColumn> GetSchemaColumns(
        IPipeline pipeline,
        IPipelineTableSchema schema)
    {
        // This must stay in step with the branching in GetSchema, or the columns returned here
        // would disagree with the full schema.
        if (pipelineEnforcesUniquenessJudge.WillEnforceUniqueness(pipeline))
        {
            if (!schema.Columns.Any(IsCompositePkColumn))
            {
                return WarehouseSchemaForNormalPk(pipeline, schema);
            }

            return WarehouseSchemaForCompositePk(pipeline, schema);
        }

        return WarehouseSchemaForNoPk(pipeline, schema);
    }

    private static IReadOnlyList<WarehouseTableColumn> WarehouseSchemaForNormalPk(IPipeline pipeline, IPipelineTableSchema schema)
    {
        return schema.Columns.Select(
                column =>
                {
                    // KeyOrdinal is the column's position in pipeline.Keys, not its position in
                    // the schema. For example, with Keys = [B, A], column A gets ordinal 1 and B
                    // gets 0, while non-key columns get null.
                    bool isKey = pipeline.IsKey(column.Id);
                    return new WarehouseTableColumn(
                        column.Name.Database.Value,
                        column.DataType.ToSqlDataType(),
                        isPrimaryKey: isKey) { KeyOrdinal = (isKey ? pipeline.Keys.IndexOf(column.Id) : default(int?)) };
                })
            .ToList();
    }

    private static IReadOnlyList<WarehouseTableColumn> WarehouseSchemaForCompositePk(IPipeline pipeline, IPipelineTableSchema schema)
    {
        return schema.Columns.Select(
                column =>
                {
                    bool isCompositePkColumn = IsCompositePkColumn(column);
                    bool isKey = isCompositePkColumn || pipeline.IsKey(column.Id);
                    // The single concatenated column is the whole primary key, so its ordinal is
                    // fixed at 0. Ordinary key columns are not flagged and get no ordinal here;
                    // they are covered by the unique constraint instead.
                    int? primaryKeyColumnNumber = isCompositePkColumn ? 0 : default(int?);
                    return new WarehouseTableColumn(
                        column.Name.Database.Value,
                        column.DataType.ToSqlDataType(),
                        isPrimaryKey: isCompositePkColumn) { KeyOrdinal = primaryKeyColumnNumber };
                })
            .ToList();
    }

    private static IReadOnlyList<WarehouseTableColumn> WarehouseSchemaForNoPk(IPipeline pipeline, IPipelineTableSchema schema)
    {
        return schema.Columns.Select(
                column =>
                {
                    bool isKey = pipeline.IsKey(column.Id) && pipeline.Analytics.DimensionEnabled ||
                                 IsCompositePkColumn(column);
                    // Only the name and SQL type carry through, and isPrimaryKey is always false.
                    return new WarehouseTableColumn(
                        column.Name.Database.Value,
                        dataType: column.DataType.ToSqlDataType(),
                        isPrimaryKey: false);
                })
            .ToList();
    }

    private static bool IsCompositePkColumn(IColumn column)
    {
        // Detection relies only on an exact, case-sensitive match on the database name.
        return column.Name.Database.Value == "Pelvazo_Concatenated_PK";
    }

    private static WarehouseTableUniqueConstraint CreatePkConstraint(
        IPipeline pipeline,
        IPipelineTableSchema schema,
        ModelProcessOptions modelProcessOptions)
    {
        return new WarehouseTableUniqueConstraint(
            GetPrimaryKeyColumns(pipeline, schema).Select(column => column.Name.Database.Value).ToList(),
            !modelProcessOptions.ColumnarStoreTablesEnabled());
    }

    private static IEnumerable<IColumn> GetPrimaryKeyColumns(IPipeline pipeline, IPipelineTableSchema schema)
    {
        // Key columns are returned in the order they appear in pipeline.Keys, so the constraint
        // lists them in key order rather than schema order. Key ids that have no column in the
        // schema are simply left out.
        return schema.Columns.Where(column => pipeline.IsKey(column.Id))
                     .OrderBy(column => pipeline.Keys.IndexOf(column.Id))
                     .ToList();
    }

    private readonly IPipelineEnforcesUniquenessJudge pipelineEnforcesUniquenessJudge;
}
