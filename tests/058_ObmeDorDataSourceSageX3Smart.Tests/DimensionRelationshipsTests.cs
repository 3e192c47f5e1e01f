/*
 * Builds the cube relationship from an entry-lines pipeline to a recorded financial dimension's
 * pipeline. The data source records the CC dimension with a pipeline reference and a JSON table
 * link for GACCENTRYD. The real resolver recognises the dimension pipeline by its filter on the
 * type code and by its source pipeline built from CACCE. The cube model then turns the linked type
 * and value columns into a calculated foreign key. SQL and column generation are mocked, so the
 * test checks the wiring: one regular relationship whose single mapping pairs the generated fact
 * key with the dimension's primary key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Moq;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.CubeModel;
using ObmeDor.CubeModelBuilders;
using ObmeDor.DataSource.SageX3.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.FinancialDimensionsUI;
using ObmeDor.ModelUpdating;
using ObmeDor.SqlGraph;
using ObmeDor.SqlGraph.Expressions;
using Pelvazo.DataSource.Api.Common.Schema;
using Xunit;

namespace ObmeDor.DataSource.SageX3.Smart.Tests;

public class DimensionRelationshipsTests
{
    [Fact]
    public void A_recorded_financial_dimension_relates_the_linked_table_to_the_dimension_pipeline_through_its_calculation()
    {
        // The data source recorded the "Cost centre" dimension (code CC) with its pipeline, and a table link from
        // the entry lines (GACCENTRYD) to the dimensions by the indexed type/value columns DIE(n) and CCE(n).
        var dimensionReference = Mock.Of<IPipelineReferenceState>();
        // The table link ties GACCENTRYD to the dimension through the indexed DIE and CCE columns.
        var dataSource = Mock.Of<IConfiguredDataSource>(d =>
            d.Id == new DomainObjectId(Guid.NewGuid())
            && d.PackageId == new DataSourcePackageId("Pelvazo.DataSource.SageX3.MsSqlServer")
            && d.KnownSourceDimensions == new KnownSourceDimensions(
                new[] { new SourceDimension("Cost centre", "Cost centre", "CC", SourceDimensionType.Financial, true, dimensionReference) },
                "{\"TableLinks\":[{\"Table\":\"GACCENTRYD\",\"Links\":\"DIE(indice);CCE(indice)\"}]}"));

        // The dimension's pipeline: built from the dimensions table (CACCE) pipeline, filtered on its type code.
        var typeCode = Column("DIE_0");
        var dimensionKey = Column("CCE_0");
        var filter = new FilterSettings();
        // The filter DIE_0 = CC is what ties this pipeline to the CC code. The resolver reaches
        // the filtered column through the column search mock for DIE_0.
        filter.RootClauseGroup.AddNode(new Clause(Guid.NewGuid()) { Column = new LocalColumnReference(typeCode), Operator = OperatorType.Equal, ValueExpression = new FilterLiteralClauseExpression("CC") });
        // Set up as a full dimension pipeline: a loader, the CC filter step, dimension analytics
        // enabled and not in lite mode, table materialization, a derived name, and CCE_0 in its
        // schema.
        var dimensionPipeline = Mock.Of<IPipeline>(p => p.Loader == Mock.Of<ILoader>()
            && p.Steps == new[] { Mock.Of<IStep>(s => s.FilterSettings == filter) }
            && p.Analytics.DimensionAnalytics.Enabled && !p.Analytics.DimensionAnalytics.LiteMode
            && p.MaterializationMode == PipelineMaterializationMode.Table && p.DerivedPipelineName == Mock.Of<IPipelineName>()
            && p.Schema[new ColumnId("CCE_0")] == dimensionKey);
        var dimensionsTablePipeline = Mock.Of<IPipeline>();
        // The judge accepts dimensionsTablePipeline as built from CACCE under an empty schema. The
        // source pipeline provider links the dimension pipeline's loader to that pipeline.
        var resolver = new SageX3FinancialDimensionPipelineResolver(
            Mock.Of<IPipelineCreatedFromTableJudge>(j => j.IsCreatedFrom(dimensionsTablePipeline, new VirtualTableId(string.Empty, "CACCE"), dataSource)),
            Mock.Of<IPipelineColumnSearch>(s => s.GetColumn(dimensionPipeline, "DIE_0") == typeCode),
            Mock.Of<ISourcePipelineProvider>(s => s.GetSourcePipeline(dimensionPipeline.Loader) == dimensionsTablePipeline),
            new SageX3ConfigurableSourceColumnNameGenerator(),
            new SageX3DataSourceSchema());

        // The entry lines' pipeline holds the first type/value pair.
        var entryType = Column("DIE_0");
        var entryValue = Column("CCE_0");
        // The staging schema holds only DIE_0 and CCE_0, the index-0 pair of the linked columns.
        var entryLines = new Mock<IPipeline<IFromDataSourceTableLoader>>();
        entryLines.Setup(p => p.Loader.PrimarySourceTable).Returns(new VirtualTableId(string.Empty, "GACCENTRYD"));
        entryLines.Setup(p => p.Loader.StagingSchema.Columns).Returns(new[] { entryType, entryValue });
        entryLines.Setup(p => p.Schema[entryType.Id]).Returns(entryType);
        entryLines.Setup(p => p.Schema[entryValue.Id]).Returns(entryValue);

        var sql = new Mock<IQuerySqlGenerator>();
        // Every CASE expression renders as the text CASE. The column generator below matches the
        // calculated column on that text, so the fact key is produced only for the calculation the
        // cube model builds.
        sql.Setup(g => g.GenerateSql(It.IsAny<QCase>())).Returns("CASE");
        var factKey = new CColumn(new CColumnName("fact"), new CTableId("GACCENTRYD"), null);
        var dimensionColumn = new CColumn(new CColumnName("CCE_0"), new CTableId("Cost centre"), null);
        var columns = new Mock<IColumnGenerator>();
        // An Fk column for the entry lines and a Pk column for the dimension key; together they
        // make the expected mapping.
        columns.Setup(g => g.Generate(entryLines.Object, It.Is<CalculatedColumn>(c => c.Expression == "CASE"), ColumnType.Fk)).Returns(factKey);
        columns.Setup(g => g.Generate(dimensionPipeline, dimensionKey, ColumnType.Pk)).Returns(dimensionColumn);

        var cubeModel = new SageX3CubeModel(
            Mock.Of<IReadOnlyModel>(m => m.SourceDimensionsVersion == 1),
            new SageX3FinancialDimensionCalculationExpressionBuilder(new SageX3ConfigurableSourceColumnNameGenerator()),
            new SageX3DataSourceSchema(),
            resolver,
            sql.Object,
            Mock.Of<ICubeModelIdentifiersGenerator>(),
            Mock.Of<ILocalizedStringGenerator>(),
            columns.Object,
            new SageX3ConfigurableSourceColumnNameGenerator(),
            Mock.Of<IPipelineReferenceFactory>(f => f.CreatePipelineReference(dimensionReference) == Mock.Of<IPipelineReference>(r => r.IsValid && r.Resolve() == dimensionPipeline)));

        // The one recorded dimension yields exactly one relationship, and it must be a
        // SmartRegularRelationship.
        var relationship = Assert.IsType<SmartRegularRelationship>(Assert.Single(cubeModel.DimensionRelationships(entryLines.Object, dataSource)));

        Assert.Same(dimensionPipeline, relationship.DimensionPipeline);
        // The single mapping pairs the calculated fact key with the dimension's key column.
        Assert.Equal((factKey, dimensionColumn), relationship.Mappings.Single());
    }

    /// <summary>
    /// Ids equal the plain names here, so lookups such as Schema[new ColumnId("CCE_0")] find these
    /// columns.
    /// </summary>
    private static IColumn Column(string name) =>
        Mock.Of<IColumn>(c => c.Id == new ColumnId(name) && c.Name.Database == new DatabaseName(name));
}
