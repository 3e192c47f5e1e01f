/*
 * Builds a read-only model of two mocked pipelines, a Customer dimension and a Sales measure group
 * joined by a many-to-one relationship, and generates its tabular tables and relationships. The
 * generated description is applied to an empty tabular Model, first by the table updater and then
 * by the relationship updater, because the relationship's columns must already exist in the model.
 * The assertions check the table names, the partition query, the hidden foreign key, the join's
 * columns and the summed measure.
 */
using System.Linq;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using Microsoft.AnalysisServices.Tabular;
using Moq;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using ObmeDor.Ssas.Common;
using ObmeDor.Ssas.Tabular;
using ObmeDor.Ssas.Tabular.ModelGeneration;
using ObmeDor.Ssas.Tabular.TabularModelUpdaters;
using ObmeDor.SqlGraph;
using Serilog.Core;
using Xunit;
using Column = ObmeDor.Core.Relational.Column;

public class TabularModelGeneratorTests
{
    /// <summary>
    /// Mock.Of with a predicate gives every listed member the stated value, while other members
    /// keep Moq's defaults. The loader is a bare data-entry loader mock.
    /// </summary>
    private static IPipeline Pipeline(PipelineName pipelineName, PipelineAnalytics analytics, IColumn[] columns, ColumnId[] keys, ICubeRelationship[] relationships)
    {
        return Mock.Of<IPipeline>(p => p.Id == DomainObjectId.New() && p.DerivedPipelineName == pipelineName && p.Name == pipelineName
            && p.Steps == new ObmeDor.Core.DomainModel.Pipelines.Steps.IStep[0] && p.ColumnCaptions == new ColumnTranslations()
            && p.ColumnDescriptions == new ColumnTranslations() && p.Analytics == analytics && p.Schema == new PipelineTableSchema(columns)
            && p.Keys == keys && p.CubeRelationships == relationships && p.Loader == Mock.Of<ObmeDor.Core.DomainModel.Pipelines.Loaders.IFromDataEntryLoader>());
    }

    [Fact]
    public void A_model_with_two_related_pipelines_becomes_its_tabular_model()
    {
        var key = new Column(new ColumnId("CustomerKey"), new DisplayName("CustomerKey"), new IntegerDataType());
        var customerName = new PipelineName(new LocalizableString("Customer"), new DatabaseName("Customer"), false);
        var customer = Pipeline(customerName, new PipelineAnalytics(customerName) { DimensionEnabled = true }, new IColumn[] { key },
            new[] { key.Id }, new ICubeRelationship[0]);

        var fk = new Column(new ColumnId("SaleCustomer"), new DisplayName("SaleCustomer"), new IntegerDataType());
        var amount = new Column(new ColumnId("Amount"), new DisplayName("Amount"), new IntegerDataType());
        var salesName = new PipelineName(new LocalizableString("Sales"), new DatabaseName("Sales"), false);
        var salesAnalytics = new PipelineAnalytics(salesName) { MeasureGroupEnabled = true };
        salesAnalytics[amount.Id].MeasureAnalytics.Enabled = true;
        // Maps the Sales foreign key column to Customer's key column. The single tabular
        // relationship is later checked against this pair.
        var mapping = Mock.Of<ICubeRelationshipMapping>(m => m.ForeignKey == new LocalColumnReference(fk) && m.PrimaryKey.ColumnId == key.Id);
        // Every validity check on the relationship returns true, and it is set up as the active
        // default many-to-one join whose primary side resolves to the Customer pipeline.
        var relationship = Mock.Of<ICubeRelationship>(r => r.PrimaryKeyReference == Mock.Of<IPipelineReference>(x => x.IsValid && x.Resolve() == customer)
            && r.Mappings == new[] { mapping } && r.IsDefaultRelationship && r.IsActive && r.Cardinality == RelationshipCardinality.ManyToOne
            && r.IsRelationshipValidForSchema(It.IsAny<IPipelineTableSchema>()) && r.Name == new LocalizableString("Customer")
            && r.Id == new RelationshipId(System.Guid.NewGuid()));
        // Sales passes no keys of its own and is linked to Customer only through the relationship.
        var sales = Pipeline(salesName, salesAnalytics, new IColumn[] { fk, amount }, new ColumnId[0], new[] { relationship });
        var model = Mock.Of<IReadOnlyModel>(m => m.AllPipelines == new[] { customer, sales });
        // Every table ID resolves to Reporting.Sales. That is where the query checked for the
        // Sales partition comes from.
        var warehouse = Mock.Of<IWarehouseConnectionInfo>(w => w.SchemaInfo.Resolve(It.IsAny<ITableId>()) == new NamedTableId("Reporting", "Sales"));

        var generated = new TabularModelGenerator().GenerateModel(model, Mock.Of<IProcessTableIdGenerator>(), warehouse, Mock.Of<IEmbeddedTextReader>());
        var tabular = new Model();
        var annotator = new TabularAnnotator();
        new TabularTableUpdater(new TabularColumnUpdater(annotator), new TabularMeasureUpdater(annotator), new TabularHierarchyUpdater(annotator), annotator)
            .CreateOrUpdateModelTables(generated.Tables, tabular, new ProviderDataSource { Name = "Data Hub" }, Logger.None);
        // Runs after the tables exist, because the relationship updater joins columns it finds in
        // the model's tables.
        new TabularRelationshipUpdater(annotator).CreateOrUpdateModelRelationships(generated.Relationships, tabular, Logger.None);

        Assert.Equal(new[] { "Customer", "Sales" }, tabular.Tables.Select(t => t.Name).OrderBy(n => n));
        Assert.Equal("SELECT * FROM [Reporting].[Sales]", ((QueryPartitionSource)tabular.Tables["Sales"].Partitions.Single().Source).Query);
        // The foreign key column ends up hidden in the tabular Sales table.
        Assert.True(tabular.Tables["Sales"].Columns["SaleCustomer"].IsHidden);
        var join = (SingleColumnRelationship)tabular.Relationships.Single();
        Assert.Same(tabular.Tables["Sales"].Columns["SaleCustomer"], join.FromColumn);
        Assert.Same(tabular.Tables["Customer"].Columns["CustomerKey"], join.ToColumn);
        // The enabled Amount measure becomes the single measure on Sales, with a SUM over the
        // quoted table and column.
        Assert.Equal("SUM('Sales'[Amount])", tabular.Tables["Sales"].Measures.Single().Expression);
    }
}
