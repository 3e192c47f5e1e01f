/*
 * Runs an incremental load of a query loader through the container, with the warehouse and the
 * source-table definition mocked. The staging query returns one row that holds the latest
 * timestamp. The fetcher reads that value, and ReadDataIncremental then asks the definition's
 * GetData for rows. A callback captures the filter sent to GetData, so the test can check that it
 * is a single ModifiedAt greater-than comparison against that timestamp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Moq;
using NodaTime;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.Core.Warehouse;
using ObmeDor.DataSource.DataTypes;
using ObmeDor.DataSource.Filter;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.DataTypes;
using Xunit;

namespace ObmeDor.Core.Tests;

/// <summary>
/// An incremental load of a query loader, through the container's staging timestamp fetcher and data provider:
/// the loader's timestamp column settings pick the staging column whose latest value bounds the rows asked of the
/// data source (ModifiedAt &gt; that value).
/// </summary>
public class IncrementalChangedRowsTests
{
    [Fact]
    public void The_changed_rows_query_filters_the_loaders_timestamp_column_after_the_stagings_latest_value()
    {
        // Any query the warehouse runs returns this one-row table, and its single value becomes
        // the latest timestamp.
        var staging = new DataTable(new DataTableSchema(new[] { new DataRowColumn("Max", new SqlDateTimeDataType(null)) }),
            new IDataRow[] { new DataRow(new object[] { new DateTime(2024, 3, 5, 10, 0, 0) }) });
        var builder = ModellerContainer.Builder();
        // The model holds no pipelines.
        builder.RegisterInstance(Mock.Of<IReadOnlyModel>(m => m.AllPipelines == new IPipeline[0]));
        builder.RegisterInstance(Mock.Of<IWarehouseOperationContext>(c => c.CommandExecutor ==
            Mock.Of<IWarehouseCommandExecutor>(e => e.ExecuteTableQuery(It.IsAny<IQuerySql>(), It.IsAny<CancellationToken>()) == staging)));
        var container = builder.Build();

        // ModifiedAt and GreaterThan here are the column and operator the captured clause must
        // carry.
        var settings = new IncrementalLoadTimestampColumnSettings("ModifiedAt", TimestampComparisonOperator.GreaterThan, "");
        var loader = Mock.Of<IFromDataSourceQueryLoader>(l => l.SourceLoadSettings == new DerivedSourceLoadSettings(settings, null,
            DeleteHandlingStrategy.IgnoreDeletes, DataLoadingStrategy.AlwaysLoad, null) && l.FilterSettings == new LoaderFilterSettings() &&
            l.SelectedColumns == new[] { new SourceSchemaColumn("ModifiedAt", "Modified", false, false, new DateTimeSourceDataType(), null, false, false) });
        var modifiedAt = new Column(new ColumnId("ModifiedAt"), new DisplayName("ModifiedAt"), new ObmeDor.Core.Relational.DateTimeDataType());
        ClauseGroup<IClause> asked = null;
        // DefaultValue.Mock makes members read without a setup return mocks instead of null.
        var definition = new Mock<ISourceTableMaterializationDefinition> { DefaultValue = DefaultValue.Mock };
        definition.Setup(d => d.Schemas.StagingSchema).Returns(new PipelineTableSchema(new IColumn[] { modifiedAt }));
        definition.Setup(d => d.Schemas.SourceTableSchema).Returns(new SourceSchema(loader.SelectedColumns));
        // Records the clause group passed to GetData and returns no rows.
        definition.Setup(d => d.GetData(It.IsAny<IReadOnlyList<ObmeDor.DataSource.Schema.IRowRequestColumn>>(), It.IsAny<ClauseGroup<IClause>>(), It.IsAny<Serilog.ILogger>(), It.IsAny<CancellationToken>()))
            .Callback<IReadOnlyList<ObmeDor.DataSource.Schema.IRowRequestColumn>, ClauseGroup<IClause>, Serilog.ILogger, CancellationToken>((_, filter, _, _) => asked = filter)
            .Returns(new IDataRow[0]);

        // Reads the staging table's latest timestamp through the mocked command executor.
        var latest = container.Resolve<IStagingTableIncrementalTimestampFetcher>().GetLatestTimestampFromTable(
            loader.SourceLoadSettings.IncrementalLoadSettings, definition.Object, CancellationToken.None);
        // The warehouse timestamp passed here is a separate value; the asserted filter must use
        // latest from the staging table instead.
        container.Resolve<IFromDataSourceDataProvider>().ReadDataIncremental(new Pipeline<IFromDataSourceLoader>(Mock.Of<IPipeline>(p => p.Loader == loader)),
            definition.Object, loader.SourceLoadSettings.IncrementalLoadSettings, latest, null, Mock.Of<IParameterResolver>(),
            new WarehouseTimeStamp(Instant.FromUtc(2024, 3, 6, 0, 0)), Serilog.Core.Logger.None, CancellationToken.None);

        var clause = Assert.IsType<ComparisonClause>(Assert.Single(asked.Children));
        Assert.Equal("ModifiedAt", clause.ColumnName);
        Assert.Equal(ComparisonOperator.GreaterThan, clause.Operator);
        // The operand is a LiteralOperand wrapping a DateTimeSourceValue equal to the staging
        // row's value.
        Assert.Equal(new DateTime(2024, 3, 5, 10, 0, 0), Assert.IsType<DateTimeSourceValue>(((LiteralOperand)clause.Operand).Value).Value);
    }
}
