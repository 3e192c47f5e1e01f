/*
 * Builds a DynamicsNavCubeModel from mocks and checks the relationship it gives a G/L Entry ledger
 * pipeline. There is exactly one SmartRegularRelationship, to the DEPT dimension's pipeline, and
 * it pairs each ledger column's foreign-key column with the dimension's primary-key column. The
 * reference factory turns the dimension's recorded reference state into a valid reference that
 * resolves to the dimension pipeline. The resolver accepts that pipeline as coming from the
 * dimension table. The column generator gives each pipeline-and-column pair its own CColumn, so
 * the mappings can be compared by identity.
 */
using System;
using System.Linq;
using Moq;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.CubeModel;
using ObmeDor.CubeModelBuilders;
using ObmeDor.DataSource.DynamicsNav.Smart.Metadata;
using ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.FinancialDimensionsUI;
using Pelvazo.DataSource.Api.Common.Schema;
using Xunit;

namespace ObmeDor.DataSource.DynamicsNav.Smart.Tests;

public class DynamicsNavCubeModelTests
{
    [Fact]
    public void A_linked_ledger_joins_its_dimension_pipeline_with_the_ledger_columns_as_foreign_keys_and_the_dimension_columns_as_primary_keys()
    {
        // The data source recorded the DEPT dimension with its pipeline, and G/L Entry as a table linked to the
        // dimension set entries.
        var dimensionReference = Mock.Of<IPipelineReferenceState>();
        // The JSON lists G/L Entry as a linked table, the same name as the ledger's primary source
        // table set up below.
        var dataSource = Mock.Of<IConfiguredDataSource>(d =>
            d.Id == new DomainObjectId(Guid.NewGuid())
            && d.KnownSourceDimensions == new KnownSourceDimensions(
                new[] { new SourceDimension("Department", "Department", "DEPT", SourceDimensionType.Financial, true, dimensionReference) },
                "{\"LinkedTables\":[\"G/L Entry\"]}"));

        var setKey = Column("Dimension Set ID");
        var company = Column("Pelvazo_Company");
        // The dimension pipeline has full dimension analytics, is materialized as a table, and
        // finds both key columns in its schema by id.
        var dimensionPipeline = Mock.Of<IPipeline>(p => p.Analytics.DimensionAnalytics.Enabled && !p.Analytics.DimensionAnalytics.LiteMode
            && p.MaterializationMode == PipelineMaterializationMode.Table && p.DerivedPipelineName == Mock.Of<IPipelineName>()
            && p.Schema[setKey.Id] == setKey && p.Schema[company.Id] == company);
        var model = Mock.Of<IReadOnlyModel>(m => m.SourceDimensionsVersion == 2);
        // The resolver answers true only for this model, pipeline and data source, with any
        // dimension.
        var resolver = Mock.Of<IDynamicsNavFinancialDimensionPipelineResolver>(r =>
            r.IsFromDimensionTable(model, dimensionPipeline, dataSource, It.IsAny<IDynamicsNavDimension>()));

        var ledger = new Mock<IPipeline<IFromDataSourceTableLoader>>();
        ledger.Setup(p => p.Loader.PrimarySourceTable).Returns(new VirtualTableId("dbo", "G/L Entry"));
        ledger.Setup(p => p.Schema[setKey.Id]).Returns(setKey);
        ledger.Setup(p => p.Schema[company.Id]).Returns(company);

        var columns = new Mock<IColumnGenerator>();
        CColumn Col(string name) => new CColumn(new CColumnName(name), new CTableId("t"), null);
        // Four differently named columns, so each mapping pair can be told apart.
        var (factSet, factCompany, dimSet, dimCompany) = (Col("fs"), Col("fc"), Col("ds"), Col("dc"));
        columns.Setup(g => g.Generate(ledger.Object, setKey, ColumnType.Fk)).Returns(factSet);
        columns.Setup(g => g.Generate(ledger.Object, company, ColumnType.Fk)).Returns(factCompany);
        columns.Setup(g => g.Generate(dimensionPipeline, setKey, ColumnType.Pk)).Returns(dimSet);
        columns.Setup(g => g.Generate(dimensionPipeline, company, ColumnType.Pk)).Returns(dimCompany);

        var cubeModel = new DynamicsNavCubeModel(model, Mock.Of<ICubeModelIdentifiersGenerator>(), Mock.Of<ILocalizedStringGenerator>(), columns.Object, resolver,
            Mock.Of<IPipelineReferenceFactory>(f => f.CreatePipelineReference(dimensionReference) == Mock.Of<IPipelineReference>(r => r.IsValid && r.Resolve() == dimensionPipeline)));

        var relationship = Assert.IsType<SmartRegularRelationship>(Assert.Single(cubeModel.DimensionRelationships(ledger.Object, dataSource)));

        Assert.Same(dimensionPipeline, relationship.DimensionPipeline);
        // The pairs come in order: the set id pair first, then the company pair.
        Assert.Equal(new[] { (factSet, dimSet), (factCompany, dimCompany) }, relationship.Mappings.ToArray());
    }

    private static IColumn Column(string name) =>
        Mock.Of<IColumn>(c => c.Id == new ColumnId(name) && c.Name.Database == new DatabaseName(name));
}
