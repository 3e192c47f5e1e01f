/*
 * Checks the data source SQL preview against a mocked query executor. GenerateColumns supplies the
 * column list and GetData supplies the rows, and the generator combines them into a preview whose
 * SourceColumns is the executor's own list. The same generator is called once for an enabled
 * source and once for a disabled one, so a single mock records which of them reached GetData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Filter;
using ObmeDor.UI.Models.Preview;
using Xunit;

namespace ObmeDor.UI.Tests;

public class DataSourceSqlPreviewTests
{
    // The data source page's SQL preview (DataSourcePreviewController.PreviewSql): the typed query runs on the source
    // with the source's preview row count; a disabled source gives the query's columns and no rows.
    [Fact]
    public async Task A_sql_preview_reads_the_querys_columns_and_the_sources_preview_rows()
    {
        // An empty array is enough, because only this exact instance reaching the preview is
        // checked, with Assert.Same.
        IReadOnlyList<SourceSchemaColumn> columns = Array.Empty<SourceSchemaColumn>();
        var executor = new Mock<IDataSourceQueryExecutor>();
        executor.Setup(e => e.GenerateColumns(It.IsAny<IConfiguredDataSource>(), "SELECT * FROM Customers", It.IsAny<IReadOnlyList<IParameter>>(), It.IsAny<Serilog.ILogger>(), It.IsAny<CancellationToken>()))
                .ReturnsAsync(columns);
        executor.Setup(e => e.GetData(It.IsAny<IConfiguredDataSource>(), It.IsAny<string>(), It.IsAny<ClauseGroup<IClause>>(), It.IsAny<int?>(), It.IsAny<IReadOnlyList<IParameter>>(), It.IsAny<Serilog.ILogger>(), It.IsAny<CancellationToken>()))
                .Returns(Enumerable.Empty<IDataRow>());
        var generator = new DataSourceSqlPreviewGenerator(executor.Object, new DataTableWithSourceColumnsFactory());
        // Mock.Of builds sources whose Enabled and PreviewSettings return these values. The
        // preview count of 25 is the row limit the GetData verification below expects.
        var enabled = Mock.Of<IConfiguredDataSource>(d => d.Enabled && d.PreviewSettings == new PreviewSettings(25));
        var disabled = Mock.Of<IConfiguredDataSource>(d => !d.Enabled && d.PreviewSettings == new PreviewSettings(25));

        var preview = await generator.Preview(enabled, "SELECT * FROM Customers", SourcePreviewSize.Regular, CancellationToken.None);
        await generator.Preview(disabled, "SELECT * FROM Customers", SourcePreviewSize.Regular, CancellationToken.None);

        Assert.Same(columns, preview.SourceColumns);
        // The enabled source's query runs once, with the typed text, a filter group with no
        // children and the preview count of 25 as the row limit.
        executor.Verify(e => e.GetData(enabled, "SELECT * FROM Customers", It.Is<ClauseGroup<IClause>>(f => !f.Children.Any()), 25, It.IsAny<IReadOnlyList<IParameter>>(), It.IsAny<Serilog.ILogger>(), It.IsAny<CancellationToken>()), Times.Once);
        // The disabled source never reaches GetData with any arguments, so its preview can hold no
        // rows.
        executor.Verify(e => e.GetData(disabled, It.IsAny<string>(), It.IsAny<ClauseGroup<IClause>>(), It.IsAny<int?>(), It.IsAny<IReadOnlyList<IParameter>>(), It.IsAny<Serilog.ILogger>(), It.IsAny<CancellationToken>()), Times.Never);
    }
}
