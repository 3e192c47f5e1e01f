/*
 * Builds one preview query that union-alls a SELECT over each staging table of a data source
 * loader. Each per-table SELECT comes from the shared staging-view generator, gets a row limit,
 * and may flag the shared preview context as a sample.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Preview;

using System.Collections.Generic;

[SingleInstance(As = new[] { typeof(IPreviewUnionQueryGenerator) })]
internal class PreviewUnionQueryGenerator : IPreviewUnionQueryGenerator
{
    private readonly ISourceUnionStagingViewQueryGenerator sourceUnionStagingViewQueryGenerator;

    public PreviewUnionQueryGenerator(ISourceUnionStagingViewQueryGenerator sourceUnionStagingViewQueryGenerator)
    {
        this.sourceUnionStagingViewQueryGenerator = sourceUnionStagingViewQueryGenerator;
    }

    // Each preview result becomes one branch of the union, in enumeration order. An empty sequence
    // gives a union with no branches.
    public QSelect GenerateUnionQuery(IFromDataSourceTableLoader loader, IPreviewContext previewContext, IEnumerable<DataSourceTablePreviewSourceResult> previewResults, bool useProcessedDataIfAvailable)
    {
        // UnionType.UnionAll so the preview keeps duplicate rows, matching the pipeline's union
        // across staging tables.
        var union = new QUnion(UnionType.UnionAll)
        {
            ExplicitAlias = "TheUnion"
        };
        previewResults
            .Select(d => GenerateIndividualStagingTableSelectQuery(loader, previewContext, d, useProcessedDataIfAvailable))
            .ForEach(union.AddUnion);
        var unionPreview = new QSelect(union);
        // The outer SELECT lists every union column again, qualified by the union alias, so
        // callers get named columns rather than a bare union.
        unionPreview.AddColumns(union.Columns.Select(c => new QColumn(c.ColumnName) { Table = union }));
        return unionPreview;
    }

    private QSelect GenerateIndividualStagingTableSelectQuery(IFromDataSourceTableLoader loader, IPreviewContext previewContext, DataSourceTablePreviewSourceResult sourceTable, bool useProcessedDataIfAvailable)
    {
        var selectQuery = sourceUnionStagingViewQueryGenerator.GenerateIndividualStagingTableSelectQuery(sourceTable.PreviewTable, sourceTable.StagingSchema, loader);
        // When processed data is allowed, no TOP is applied. Otherwise the row limit comes from
        // the table's settings for the requested preview size.
        var top = useProcessedDataIfAvailable ? default(int?) : sourceTable.Settings.NumberOfRowsToUseFor(previewContext.PreviewSize);
        selectQuery.Top = top;
        // The result is flagged as a sample when the source is assumed sampled, has no row count,
        // or has at least top rows. For example, top 100 with 250 rows is a sample, while 40 rows
        // is not. When top is null, the lifted >= is false, so only the first two conditions
        // apply.
        if(sourceTable.AssumeSampled || sourceTable.RowCount is not { } rowCount || rowCount >= top)
            previewContext.MarkAsSample();
        return selectQuery;
    }
}
