/*
 * Checks that the Business Central cloud cube model derives a dimension relationship for a ledger
 * table from the dimensions the data source recorded. The resolver recognises the DEPT pipeline as
 * one built from the Dimension_Set_Entry pipeline and filtered on Dimension_Code = DEPT. The
 * reference factory turns the recorded reference into that pipeline, and the column generator maps
 * each pipeline column to a cube column. The relationship must join foreign keys on the ledger to
 * primary keys on the dimension pipeline: dimension set ID first, then company.
 */
using System;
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
using ObmeDor.DataSource.DynamicsBCCloud.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.FinancialDimensionsUI;
using ObmeDor.ModelUpdating;
using Pelvazo.DataSource.Api.Common.Schema;
using Xunit;

namespace ObmeDor.DataSource.DynamicsBcCloud.Smart.Tests;

public class DimensionRelationshipsTests
{
    [Fact]
    public void A_recorded_financial_dimension_relates_a_linked_table_to_its_pipeline_on_dimension_set_and_company()
    {
        // The data source recorded the DEPT dimension with its pipeline, and G_L_Entry as a table linked to the
        // dimension set entries.
        var dimensionReference = Mock.Of<IPipelineReferenceState>();
        // The second argument to KnownSourceDimensions is the recorded metadata JSON naming
        // G_L_Entry as a linked table. The ledger below uses that table as its primary source.
        var dataSource = Mock.Of<IConfiguredDataSource>(d =>
            d.Id == new DomainObjectId(Guid.NewGuid())
            && d.KnownSourceDimensions == new KnownSourceDimensions(
                new[] { new SourceDimension("Department", "Department", "DEPT", SourceDimensionType.Financial, true, dimensionReference) },
                "{\"LinkedTables\":[\"G_L_Entry\"]}"));

        var setKey = Column("Dimension_Set_ID");
        var company = Column("Pelvazo_Company");
        // The dimension's pipeline: built from the dimension set entries pipeline, filtered on its dimension code.
        var dimensionCode = Column("Dimension_Code");
        var filter = new FilterSettings();
        // The clause uses the same dimensionCode object that the column search returns for the
        // dimension pipeline. This is how the equality filter ties the pipeline to the code DEPT.
        filter.RootClauseGroup.AddNode(new Clause(Guid.NewGuid()) { Column = new LocalColumnReference(dimensionCode), Operator = OperatorType.Equal, ValueExpression = new FilterLiteralClauseExpression("DEPT") });
        // Alongside the DEPT filter, the pipeline gets enabled, non-lite dimension analytics,
        // table materialization and both key columns in its schema. Its Loader is the key the
        // source-pipeline provider uses to reach the set entries pipeline.
        var dimensionPipeline = Mock.Of<IPipeline>(p => p.Loader == Mock.Of<ILoader>()
            && p.Steps == new[] { Mock.Of<IStep>(s => s.FilterSettings == filter) }
            && p.Analytics.DimensionAnalytics.Enabled && !p.Analytics.DimensionAnalytics.LiteMode
            && p.MaterializationMode == PipelineMaterializationMode.Table && p.DerivedPipelineName == Mock.Of<IPipelineName>()
            && p.Schema[setKey.Id] == setKey && p.Schema[company.Id] == company);
        var setEntriesPipeline = Mock.Of<IPipeline>();
        // The judge accepts setEntriesPipeline as made from Dimension_Set_Entry with an empty
        // schema name. The column search gives the same Dimension_Code column for both pipelines.
        var resolver = new DynamicsBcCloudFinancialDimensionPipelineResolver(
            Mock.Of<IPipelineCreatedFromTableJudge>(j => j.IsCreatedFrom(setEntriesPipeline, new VirtualTableId(string.Empty, "Dimension_Set_Entry"), dataSource)),
            Mock.Of<IPipelineColumnSearch>(s => s.GetColumn(setEntriesPipeline, "Dimension_Code") == dimensionCode
                && s.GetSourceColumn(dimensionPipeline, "Dimension_Code") == dimensionCode),
            Mock.Of<ISourcePipelineProvider>(s => s.GetSourcePipeline(dimensionPipeline.Loader) == setEntriesPipeline));

        var ledger = new Mock<IPipeline<IFromDataSourceTableLoader>>();
        // A primary source table of G_L_Entry ties the ledger to the linked table name in the
        // recorded JSON.
        ledger.Setup(p => p.Loader.PrimarySourceTable).Returns(new VirtualTableId(string.Empty, "G_L_Entry"));
        ledger.Setup(p => p.Schema[setKey.Id]).Returns(setKey);
        ledger.Setup(p => p.Schema[company.Id]).Returns(company);

        var columns = new Mock<IColumnGenerator>();
        // Cube columns differ only by name, so the mapping assertion can tell fact from dimension
        // and set key from company.
        CColumn Col(string name) => new CColumn(new CColumnName(name), new CTableId("t"), null);
        var (factSet, factCompany, dimSet, dimCompany) = (Col("fs"), Col("fc"), Col("ds"), Col("dc"));
        // Fact-side columns come from the ledger as Fk and dimension-side columns from the
        // dimension pipeline as Pk. A call with any other pipeline, column or ColumnType gets
        // Moq's default null, and the mapping comparison would fail.
        columns.Setup(g => g.Generate(ledger.Object, setKey, ColumnType.Fk)).Returns(factSet);
        columns.Setup(g => g.Generate(ledger.Object, company, ColumnType.Fk)).Returns(factCompany);
        columns.Setup(g => g.Generate(dimensionPipeline, setKey, ColumnType.Pk)).Returns(dimSet);
        columns.Setup(g => g.Generate(dimensionPipeline, company, ColumnType.Pk)).Returns(dimCompany);

        // The reference factory yields a valid reference that resolves to the dimension pipeline.
        // This is how the recorded dimension reaches the pipeline checked by Assert.Same.
        var cubeModel = new DynamicsBcCloudCubeModel(Mock.Of<ICubeModelIdentifiersGenerator>(), Mock.Of<ILocalizedStringGenerator>(), columns.Object, resolver,
            Mock.Of<IPipelineReferenceFactory>(f => f.CreatePipelineReference(dimensionReference) == Mock.Of<IPipelineReference>(r => r.IsValid && r.Resolve() == dimensionPipeline)));

        var relationship = Assert.IsType<SmartRegularRelationship>(Assert.Single(cubeModel.DimensionRelationships(ledger.Object, dataSource)));

        Assert.Same(dimensionPipeline, relationship.DimensionPipeline);
        // Mappings are compared as ordered tuples: the set ID pair first, then the company pair.
        Assert.Equal(new[] { (factSet, dimSet), (factCompany, dimCompany) }, relationship.Mappings.ToArray());
    }

    /// <summary>
    /// Only Id and the database name are set. The other IColumn members keep Moq defaults.
    /// </summary>
    private static IColumn Column(string name) =>
        Mock.Of<IColumn>(c => c.Id == new ColumnId(name) && c.Name.Database == new DatabaseName(name));
}
