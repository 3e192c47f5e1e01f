/*
 * Builds the data source view table element for a pipeline in one of three forms. The plain form
 * maps directly onto the pipeline's table id. The two filtered forms wrap a generated SQL query
 * that restricts rows by created time or by revision start, and they mark the element as a view.
 * All three use the table id, the generated element name and the derived pipeline's Database name
 * as friendly name.
 */
using Autofac.AttributeExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.Ssas.Common;
using ObmeDor.SqlGraph;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv;

[SingleInstance(As = [typeof(IDataSourceViewXsTableElementGenerator)])]
internal class DataSourceViewXsTableElementGenerator : IDataSourceViewXsTableElementGenerator {
    private readonly IDataSourceViewXsColumnSequenceComplexTypeGenerator _complexTypeGenerator;
    private readonly IAnalysisServicesCubeIdentifiersGenerator _identifiersGenerator;

    public DataSourceViewXsTableElementGenerator(
        IDataSourceViewXsColumnSequenceComplexTypeGenerator complexTypeGenerator,
        IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator) {
        _complexTypeGenerator = complexTypeGenerator;
        _identifiersGenerator = identifiersGenerator;
    }

    /// <summary>
    /// Unfiltered form. Warehouse and calculated columns stay separate here, so calculated columns
    /// are emitted as logical, read-only computed columns.
    /// </summary>
    public DataSourceViewXsTableElement Generate(PipelineTableInformation pipeline) =>
        GenerateElement(pipeline.TableId, _identifiersGenerator.GenerateTableId(pipeline), pipeline.DerivedPipelineName.Database, pipeline.TableSchema, pipeline.CalculatedColumns);

    /// <summary>
    /// The base query selects from the table and adds each calculated column as a name and
    /// expression pair. It is then restricted by created time against latestCubeTimestamp.
    /// </summary>
    public DataSourceViewXsTableElement TableFilteredByCreatedTime(PipelineTableInformation pipeline, DateTime latestCubeTimestamp) {
        var sourceQuery = TableQueryGenerator.RestrictQueryByCreatedTime(
            TableQueryGenerator.GenerateTableQuery(
                pipeline.TableId,
                pipeline.CalculatedColumns.Select(c => (c.Name, c.Expression)).ToArray()),
            latestCubeTimestamp);

        return GenerateFilteredElement(pipeline.TableId, _identifiersGenerator.GenerateTableId(pipeline), pipeline.DerivedPipelineName.Database, pipeline.TableSchema, pipeline.CalculatedColumns, sourceQuery);
    }

    /// <summary>
    /// The pipeline argument is read only for its materialization mode. The table id, columns and
    /// names all come from pipelineTableInformation.
    /// </summary>
    public DataSourceViewXsTableElement TableFilteredByRevisionStart(IPipeline pipeline, PipelineTableInformation pipelineTableInformation,
        DateTime latestCubeTimestamp, string revisionStartColumnName) {
        var baseQuery = TableQueryGenerator.GenerateTableQuery(
            pipelineTableInformation.TableId,
            pipelineTableInformation.CalculatedColumns.Select(c => (c.Name, c.Expression)).ToArray());

        // Change-tracking pipelines always filter on the fixed Pelvazo_RevisionStart column and
        // ignore the column name passed in.
        if (pipeline.MaterializationMode == PipelineMaterializationMode.TrackChanges) {
            var changeTrackingSourceQuery = TableQueryGenerator.RestrictQueryByRevisionTime(
                baseQuery, latestCubeTimestamp, "Pelvazo_RevisionStart");
            return GenerateFilteredElement(pipelineTableInformation.TableId, _identifiersGenerator.GenerateTableId(pipelineTableInformation),
                pipelineTableInformation.DerivedPipelineName.Database, pipelineTableInformation.TableSchema,
                pipelineTableInformation.CalculatedColumns, changeTrackingSourceQuery);
        }

        // For every mode other than TrackChanges, the caller's column name drives the revision
        // restriction.
        var sourceQuery = TableQueryGenerator.RestrictQueryByRevisionTime(baseQuery, latestCubeTimestamp, revisionStartColumnName);

        return GenerateFilteredElement(pipelineTableInformation.TableId, _identifiersGenerator.GenerateTableId(pipelineTableInformation),
            pipelineTableInformation.DerivedPipelineName.Database, pipelineTableInformation.TableSchema,
            pipelineTableInformation.CalculatedColumns, sourceQuery);
    }

    /// <summary>
    /// A Table element with no query definition. Calculated columns reach the sequence separately,
    /// so their expressions appear as computed column expressions.
    /// </summary>
    private DataSourceViewXsTableElement GenerateElement(NamedTableId tableId, string elementName, string elementFriendlyName,
        IReadOnlyList<WarehouseTableColumn> columns, IReadOnlyList<CalculatedColumn> calculatedColumns) => new() {
            DbSchemaName = tableId.Schema,
            DbTableName = tableId.Table,
            FriendlyName = elementFriendlyName,
            Name = elementName,
            TableType = "Table",
            ComplexType = _complexTypeGenerator.Generate(columns, calculatedColumns)
        };

    /// <summary>
    /// Filtered elements are typed as View and carry the generated query with the
    /// SpecificQueryBuilder marker. Because the query already produces the calculated columns, each
    /// one becomes an ordinary warehouse column with its expression's SQL type and null as the
    /// third constructor argument. The calculated list passed on is empty, so no computed
    /// expressions are emitted. For example, columns A and B plus calculated C yield three plain
    /// column elements: A, B, C.
    /// </summary>
    private DataSourceViewXsTableElement GenerateFilteredElement(NamedTableId tableId, string elementName, string elementFriendlyName,
        IReadOnlyList<WarehouseTableColumn> columns, IReadOnlyList<CalculatedColumn> calculatedColumns, string sourceQuery) => new() {
            DbSchemaName = tableId.Schema,
            DbTableName = tableId.Table,
            FriendlyName = elementFriendlyName,
            Name = elementName,
            TableType = "View",
            QueryBuilder = "SpecificQueryBuilder",
            QueryDefinition = sourceQuery,
            ComplexType = _complexTypeGenerator.Generate(
                [..columns, ..calculatedColumns.Select(c => new WarehouseTableColumn(c.Name, c.ExpressionDataType.ToSqlDataType(), null))],
                [])
        };
}
