/*
 * Builds a ModellerModel in three passes over the model. First it picks the pipelines meant for
 * tabular and pairs each of their tabular relationships with the pipeline on its foreign-key side.
 * Next it makes one query table per pipeline; the relationships arriving at a pipeline decide
 * whether its table is hidden and which primary-key columns it must keep. Last it turns every pair
 * into a relationship and adds one calculated copy table per role-playing name. Measure names take
 * precedence over column names within a table. Calculation groups are added only when their switch
 * is on, and all helpers are static, so the single instance holds no state.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.Core;
using ObmeDor.Core.Analytics.TabularModel;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.Relational;
using Microsoft.AnalysisServices.Tabular;
using Pelvazo.Collections;
using DataType = Microsoft.AnalysisServices.Tabular.DataType;
using ObmeDor.Ssas.Common;
using ObmeDor.Ssas.Tabular.DomainModels;

namespace ObmeDor.Ssas.Tabular.ModelGeneration;

/// <summary>
/// Turns the modeller's model into the tabular model a publish brings the server in line with: a query table per
/// dimension or measure group pipeline (its warehouse table, columns, measures, hierarchies), a calculated copy of a
/// table for each role-playing relationship, and the relationships between the tables.
/// </summary>
[SingleInstance(As = [typeof(TabularModelGenerator)])]
public class TabularModelGenerator
{
    /// <summary>
    /// Materialized with ToList, so later passes do not filter AllPipelines again.
    /// </summary>
    public static IReadOnlyList<IPipeline> GetPipelinesForTabular(IReadOnlyModel model) =>
        model.AllPipelines.Where(p => p.IsPipelineForTabular()).ToList();

    public ModellerModel GenerateModel(IReadOnlyModel model, IProcessTableIdGenerator tableIdGenerator,
        IWarehouseConnectionInfo warehouseConnectionInfo, IEmbeddedTextReader embeddedTextReader)
    {
        var pipelines = GetPipelinesForTabular(model);
        // A missing setting counts as false, which gives measures table-prefixed names.
        var measuresHaveNamePriority = model.MeasuresHaveNamePriorityInTabular?.Value ?? false;
        // A relationship is paired with every pipeline that lists it and accepts it for tabular.
        // The first element of the pair is the foreign-key side.
        var outgoing = pipelines.SelectMany(p => p.CubeRelationships.Where(r => r.IsRelationshipForTabular(p)).Select(r => (From: p, Relationship: r)))
                                .ToList();

        var tables = new List<IModellerTable>();
        foreach (var pipeline in pipelines)
        {
            // These are the relationships whose primary key resolves to this pipeline. Columns
            // uses them to keep the primary-key columns, and IsTableHidden takes them into
            // account.
            var incoming = outgoing.Where(o => o.Relationship.ResolvePrimaryKey() == pipeline).Select(o => o.Relationship).ToList();
            var tableName = pipeline.GetTabularTableName();
            var measures = Measures(pipeline, tableName, measuresHaveNamePriority);
            // Columns whose names match a measure are dropped from the table. Suppose table Sales
            // has a measure column Amount with no measure name. Without name priority the measure
            // is called "Sales Amount" and column Amount stays. With name priority the measure is
            // called "Amount" and the column is removed.
            var measureNames = new HashSet<string>(measures.Select(m => m.Name));
            // The warehouse table id is resolved against the schema, and the query is generated
            // from it with an empty array of extra expression columns.
            var tableId = warehouseConnectionInfo.SchemaInfo.Resolve(tableIdGenerator.CreateWarehouseTableId(pipeline));
            // A missing description becomes an empty string. The table's ModellerId is the
            // pipeline id.
            tables.Add(new ModellerQueryTable(
                tableName,
                pipeline.Id.ToString(),
                pipeline.Description?.Value ?? string.Empty,
                pipeline.IsTableHidden(incoming),
                TableQueryGenerator.GenerateTableQuery(tableId, new (string Name, string Expression)[0]),
                pipeline.Loader.DefaultReportingType.ToTableDataCategory(),
                Columns(pipeline, incoming).Where(c => !measureNames.Contains(c.Name)).ToList(),
                measures,
                HierarchyGenerator.GenerateHierarchies(pipeline, pipeline.Schema),
                new Dictionary<string, DeepLinkAnnotation>()));
        }

        var relationships = new List<ModellerRelationship>();
        foreach (var (from, relationship) in outgoing)
        {
            // This is the primary-key side, so the relationship runs from the foreign-key table to
            // this table or to its role-playing copy.
            var to = relationship.ResolvePrimaryKey();
            var rolePlaying = relationship.ShouldGenerateRolePlayingRelationship(from);
            var toTable = to.GetTabularTableName();
            if (rolePlaying)
            {
                // The role-playing copy of the primary key table, computed from it on the server.
                toTable = relationship.GetRolePlayingTableName(from);
                // The check covers every table added so far, query tables included. Several
                // relationships that share a role-playing name therefore yield one copy, and an
                // existing table with that name also prevents a copy.
                if (tables.All(t => t.Name != toTable))
                {
                    // The copy's id is the relationship id. In its expression, single quotes are
                    // doubled: a table named O'Hara gives 'O''Hara'.
                    tables.Add(new ModellerCalculatedTable(toTable, relationship.Id.ToString(), to.GetTabularTableName(),
                        $"'{to.GetTabularTableName().Replace("'", "''")}'", HierarchyGenerator.GenerateHierarchies(to, to.Schema)));
                }
            }

            // A relationship on several columns joins on the combined key columns the column generator adds.
            var mapping = relationship.Mappings.First();
            // First throws when a relationship has no mappings. Multi-column relationships join on
            // the composite names that Columns adds on both sides. A single mapping uses the local
            // or remote column name, or null when there is none.
            var fromColumn = relationship.Mappings.Count > 1
                ? relationship.GetLocalCompositeColumnNameFromRelationship(from.Schema)
                : mapping.LocalColumnName(from.Schema).OrNull();
            var toColumn = relationship.Mappings.Count > 1
                ? relationship.GetRemoteCompositeColumnNameFromRelationship(to.Schema)
                : mapping.RemoteColumnName(to.Schema).OrNull();

            // The qualified name is built from the original primary-key pipeline even when toTable
            // is the role-playing copy.
            relationships.Add(new ModellerRelationship(relationship.GetRelationshipQualifiedName(from, to), relationship.Id.ToString(),
                from.GetTabularTableName(), fromColumn, toTable, toColumn, relationship.Cardinality, relationship.IsActive, rolePlaying));
        }

        // The system calculation groups are read from the assembly only where they are deployed.
        var calculationGroups = ModellerCoreSwitch.DeployCalculationGroups.Enabled
            ? CalculationGroupGenerator.GenerateCalculationGroups(embeddedTextReader)
            : new ModellerCalculationGroup[0];

        return new ModellerModel(tables, relationships, calculationGroups);
    }
    /// <summary>
    /// A data column for each column that is an attribute, a measure, a key, or a relationship's column (the latter
    /// hidden); a combined key column (DAX) for each relationship mapped on several columns.
    /// </summary>
    private static IReadOnlyList<IModellerColumn> Columns(IPipeline pipeline, IReadOnlyList<ICubeRelationship> incoming)
    {
        // These columns must exist for relationships to join: the foreign keys of this pipeline's
        // own tabular relationships, the primary keys of incoming relationships, and the
        // pipeline's keys.
        var relationshipColumnIds = new HashSet<ColumnId>(
            pipeline.CubeRelationships.Where(r => r.IsRelationshipForTabular(pipeline)).SelectMany(r => r.Mappings.Select(m => m.ForeignKey.ColumnId))
                .Concat(incoming.SelectMany(r => r.Mappings.Select(m => m.PrimaryKey.ColumnId))).Concat(pipeline.Keys));
        // A column is kept when it has attribute or measure analytics, or when it takes part in a
        // key or a relationship.
        var analyzed = new ColumnWithAnalyticsBuilder().Build(pipeline, pipeline.Schema)
            .Where(c => c.AttributeAnalytics.Enabled || c.MeasureAnalytics.Enabled || pipeline.Keys.Contains(c.Id) || relationshipColumnIds.Contains(c.Id))
            .ToList();
        // A column without attribute analytics is hidden. It takes its data category from the
        // attribute reporting type, and it summarizes by its measure aggregation only when measure
        // analytics are on.
        var columns = analyzed.Select(c => DataColumn(pipeline, c, !c.AttributeAnalytics.Enabled, c.AttributeAnalytics.ReportingType.ToColumnDataCategory(),
                c.MeasureAnalytics.Enabled ? c.MeasureAnalytics.AggregationType.ToTabularAggregationFunction() : AggregateFunction.None))
            // Key and relationship columns without analytics of their own join the tables as hidden columns.
            .Concat(relationshipColumnIds.Where(id => analyzed.All(c => !c.Id.Equals(id))).Select(id => pipeline.Schema[id]).Where(c => c != null)
                .Select(c => DataColumn(pipeline, c, true, ColumnDataCategory.Regular, AggregateFunction.None)));

        var tableName = pipeline.GetTabularTableName();
        // Each multi-column relationship adds a hidden DAX column: the local composite key when
        // this pipeline is the foreign-key side, and the remote one when it is the primary-key
        // side.
        var compositeKeys = pipeline.CubeRelationships.Where(r => r.IsRelationshipForTabular(pipeline) && r.Mappings.Count > 1)
            .Select(r => (IModellerColumn)new ModellerCalculatedColumn(r.GetLocalCompositeColumnNameFromRelationship(pipeline.Schema),
                CompositeExpression(r.GetLocalColumns(pipeline.Schema), tableName), true))
            .Concat(incoming.Where(r => r.Mappings.Count > 1)
                .Select(r => new ModellerCalculatedColumn(r.GetRemoteCompositeColumnNameFromRelationship(pipeline.Schema),
                    CompositeExpression(r.GetRemoteColumns(pipeline.Schema), tableName), true)));

        // Duplicate names keep the first column. Data columns come before composite columns, so a
        // data column wins over a composite column of the same name, and two relationships that
        // yield the same composite name add it once.
        return columns.Concat(compositeKeys).GroupBy(c => c.Name).Select(g => g.First()).ToList();
    }

    /// <summary>
    /// The display name becomes Name and the database name becomes SourceColumn. The description is
    /// empty when there is no master translation. There is no sort-by column, IsKey follows the
    /// pipeline's keys, and the column is always available in MDX.
    /// </summary>
    private static IModellerColumn DataColumn(IPipeline pipeline, IColumn column, bool isHidden, ColumnDataCategory dataCategory,
        AggregateFunction summarizeBy) =>
        new ModellerDataColumn(column.Name.Display.Value, TabularDataType(column.DataType),
            pipeline.ColumnDescriptions.GetMasterTranslation(column.Id) ?? string.Empty, column.Id.ToString(), column.Name.Database.Value,
            dataCategory, isHidden, Maybe.None<string>(), summarizeBy, pipeline.Keys.Contains(column.Id), true);

    /// <summary>
    /// 'Sales'[A] &amp;"_"&amp; 'Sales'[B]: the columns joined by an underscore.
    /// </summary>
    private static string CompositeExpression(IEnumerable<string> columns, string tableName) =>
        string.Join(" &\"_\"& ", columns.Select(c => $"'{tableName.Replace("'", "''")}'[{c.Replace("]", "]]")}]"));

    /// <summary>
    /// A measure for each measure column (its aggregation over the column: Sum gives SUM('Sales'[Amount])), the
    /// pipeline's DAX measures and its count measure; none when the measure group is off.
    /// </summary>
    private static IReadOnlyList<ModellerMeasure> Measures(IPipeline pipeline, string tableName, bool measuresHaveNamePriority)
    {
        if (!pipeline.Analytics.MeasureGroupEnabled)
        {
            return new ModellerMeasure[0];
        }

        var quotedTable = tableName.Replace("'", "''");
        // The measure name follows three rules. Without name priority, a non-empty
        // MeasureAnalytics.Name wins; otherwise the name is "table column", so Sales and Amount
        // give "Sales Amount". With name priority, the name is the column's display name. The
        // expression uses the aggregation's enum name in upper case and the display name, with "]"
        // doubled.
        var measures = pipeline.Measures(pipeline.Schema).Select(c => new ModellerMeasure(
                !measuresHaveNamePriority && !string.IsNullOrEmpty(c.MeasureAnalytics.Name) ? c.MeasureAnalytics.Name
                    : measuresHaveNamePriority ? c.Name.Display.Value : $"{tableName} {c.Name.Display.Value}",
                $"{c.MeasureAnalytics.AggregationType.ToString().ToUpperInvariant()}('{quotedTable}'[{c.Name.Display.Value.Replace("]", "]]")}])",
                c.MeasureAnalytics.FormatString, c.MeasureAnalytics.IsHidden, c.Id.ToString(), pipeline.ColumnDescriptions.GetMasterTranslation(c.Id)))
            .Concat(pipeline.DaxMeasures().Select(d => new ModellerMeasure(d.MeasureName, d.Expression, d.FormatString, false, d.Id.ToString(), null)))
            .ToList();

        // The count measure counts the table's rows and takes the pipeline's id as its own.
        if (pipeline.Analytics.CountMeasureEnabled)
        {
            measures.Add(new ModellerMeasure(pipeline.Analytics.CountMeasureName.Value, $"COUNTROWS('{quotedTable}')", string.Empty, false,
                pipeline.Id.ToString(), null));
        }

        // Duplicate names keep the first measure. Column measures are listed before DAX measures,
        // and DAX measures before the count measure, so a DAX measure named "Sales Amount" is
        // dropped when a column measure already has that name.
        return measures.GroupBy(m => m.Name).Select(g => g.First()).ToList();
    }

    /// <summary>
    /// The eight handlers follow the order of the relational type's cases. Two cases map to
    /// DateTime and two map to String.
    /// </summary>
    private static DataType TabularDataType(ObmeDor.Core.Relational.DataType dataType) => dataType.Match(
        _ => DataType.Int64, _ => DataType.String, _ => DataType.DateTime, _ => DataType.Decimal, _ => DataType.Binary,
        _ => DataType.Boolean, _ => DataType.DateTime, _ => DataType.String);
}
