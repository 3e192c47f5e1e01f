/*
 * Builds a two-pipeline model by hand from mocks. A Customer dimension pipeline has a key, a name
 * attribute and a hierarchy. A Sales measure-group pipeline has a cube relationship mapping its
 * SaleCustomer column to the customer key. The alter generator comes from a real Autofac
 * container, and its output is serialized and parsed with LINQ to XML. The checks cover the
 * database id, the data source connection string, the data source view, the dimension's attributes
 * and hierarchy level order, and the measure group's granularity column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using GarmeFen.Core.Localization;
using Moq;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration;
using ObmeDor.AnalyticEngine.AnalysisServices.Processing;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Security;
using ObmeDor.Core.Warehouse;
using ObmeDor.CubeModelBuilders;
using ObmeDor.SqlGraph;
using ObmeDor.Ssas.Common;
using Pelvazo.DependencyInjection.Autofac;
using Xunit;

namespace ObmeDor.AnalyticEngine.AnalysisServices.Tests
{
    /// <summary>
    /// The database XMLA of a small model (a customer dimension with a hierarchy, a sales measure group related to it by its customer
    /// column) as the publisher asks for it: the alter generator built by AlterGeneratorBuilder from the container the
    /// modeller registers (attributed classes of 048/049/065, the cube model builders' and cube generation modules; the
    /// portal's own providers stand in).
    /// </summary>
    public class DatabaseXmlaTests
    {
        [Fact]
        public void A_model_becomes_its_database_xmla_with_data_source_view_dimension_and_related_measure_group()
        {
            // Both columns are integers; the key is made the primary key and the name an attribute
            // further down.
            var key = new Column(new ColumnId("CustomerKey"), new DisplayName("CustomerKey"), new IntegerDataType());
            var name = new Column(new ColumnId("CustomerName"), new DisplayName("CustomerName"), new IntegerDataType());
            // The same pipeline name serves as both Name and DerivedPipelineName in the mock
            // below.
            var pipelineName = new PipelineName(new LocalizableString("Customer"), new DatabaseName("Customer"), false);
            var analytics = new PipelineAnalytics(pipelineName) { DimensionEnabled = true };
            analytics.SetPrimaryKeyColumn(new LocalColumnReference(key));
            // The indexer gives the per-column analytics. Enabling the attribute adds CustomerName
            // to the dimension next to the key.
            analytics[name.Id].AttributeAnalytics.Enabled = true;
            // The levels are name then key, and the level order asserted further down must follow
            // this array.
            analytics.AddHierarchy(new HierarchyAnalytics(new HierarchyId("ByName"), new LocalizableString("By Name"), new LocalizableString("By Name"),
                true, new[] { new HierarchyLevel(name.Id), new HierarchyLevel(key.Id) }, false));
            // Moq turns each equality in the chain into a property value on the mock. The empty
            // steps, relationships and keys leave the generators nothing extra to emit.
            var pipeline = Mock.Of<IPipeline>(p => p.Id == DomainObjectId.New() && p.DerivedPipelineName == pipelineName && p.Name == pipelineName
                && p.Steps == new Core.DomainModel.Pipelines.Steps.IStep[0] && p.ColumnCaptions == new ColumnTranslations() && p.ColumnDescriptions == new ColumnTranslations()
                && p.Analytics == analytics && p.Schema == new PipelineTableSchema(new IColumn[] { key, name })
                && p.WarehouseTableId == new ForReportingTableId("Customer") && p.Keys == new[] { key.Id } && p.CubeRelationships == new ICubeRelationship[0]
                && p.ReferenceRelationships == new IReferenceRelationship[0] && p.ManyToManyRelationships == new IManyToManyRelationship[0] && p.Loader == Mock.Of<Core.DomainModel.Pipelines.Loaders.IFromDataEntryLoader>());

            var fk = new Column(new ColumnId("SaleCustomer"), new DisplayName("SaleCustomer"), new IntegerDataType());
            var salesName = new PipelineName(new LocalizableString("Sales"), new DatabaseName("Sales"), false);
            var salesAnalytics = new PipelineAnalytics(salesName) { MeasureGroupEnabled = true, CountMeasureEnabled = true };
            // The reference is always valid and resolves straight to the customer pipeline, so the
            // relationship points at it with no lookup.
            var reference = Mock.Of<IPipelineReference>(r => r.IsValid && r.Resolve() == pipeline);
            // The mapping ties the sales foreign key to the customer key for any schema it is
            // resolved against.
            var mapping = Mock.Of<ICubeRelationshipMapping>(m => m.ForeignKey == new LocalColumnReference(fk) && m.PrimaryKey.Resolve(It.IsAny<IPipelineTableSchema>()) == key);
            // This is the default relationship, and its id is new on every run, so no assertion
            // depends on it.
            var relationship = Mock.Of<ICubeRelationship>(r => r.PrimaryKeyReference == reference && r.Mappings == new[] { mapping } && r.IsDefaultRelationship
                && r.Name == new LocalizableString("Customer") && r.Description == new LocalizableString("Sold to") && r.Id == new RelationshipId(System.Guid.NewGuid()));
            // The Sales pipeline has only the foreign key column and no keys. Enabling its measure
            // group and count measure gives it a measure group with a count measure.
            var sales = Mock.Of<IPipeline>(p => p.Id == DomainObjectId.New() && p.DerivedPipelineName == salesName && p.Name == salesName
                && p.Steps == new Core.DomainModel.Pipelines.Steps.IStep[0] && p.ColumnCaptions == new ColumnTranslations() && p.ColumnDescriptions == new ColumnTranslations()
                && p.Analytics == salesAnalytics && p.Schema == new PipelineTableSchema(new IColumn[] { fk })
                && p.WarehouseTableId == new ForReportingTableId("Sales") && p.Keys == new ColumnId[0] && p.CubeRelationships == new[] { relationship }
                && p.ReferenceRelationships == new IReferenceRelationship[0] && p.ManyToManyRelationships == new IManyToManyRelationship[0] && p.Loader == Mock.Of<Core.DomainModel.Pipelines.Loaders.IFromDataEntryLoader>());
            // The model lists both pipelines; its name "Sales" becomes the database id checked
            // below.
            var model = Mock.Of<IReadOnlyModel>(m => m.DefaultCultureName == "en-US" && m.AllPipelines == new[] { pipeline, sales }
                && m.Name == new ModelName(new LocalizableString("Sales")) && m.Id == DomainObjectId.New() && m.LastKnownCollation == Collation.DictionarySort(false, true) && m.Description == new LocalizableString("Sales"));
            // The connection string is expected back verbatim in the data source. Every table id
            // resolves to Reporting.Customer, and the data source view is only checked to contain
            // "Customer".
            var warehouse = Mock.Of<IWarehouseConnectionInfo>(w => w.AnalysisServicesConnectionString == "Data Source=localhost;Initial Catalog=Sales"
                && w.GetImpersonationContext() == new ImpersonationContext()
                && w.SchemaInfo.Resolve(It.IsAny<ITableId>()) == new NamedTableId("Reporting", "Customer"));

            // The container gets attributed classes from the domain, cube model builder and cube
            // generation assemblies, then both modules. Instances follow for the model and the
            // providers, whose mocks return empty module lists so no module-specific objects are
            // added.
            var builder = new AutofacContainerBuilder();
            builder.RegisterAttributedClasses(typeof(IPipeline).Assembly, typeof(DimensionGenerator).Assembly, typeof(AnalysisServicesCubeGenerationModule).Assembly);
            builder.RegisterModule(new CubeModelBuildersModule());
            builder.RegisterModule(new AnalysisServicesCubeGenerationModule());
            builder.RegisterInstance(model);
            builder.RegisterInstance(Mock.Of<IWarehouseOnlyModelJudge>());
            builder.RegisterInstance(Mock.Of<IPipelineModulesProvider>(p => p.Modules(It.IsAny<DomainObjectId>()) == (IReadOnlyList<ModuleName>)new ModuleName[0]));
            builder.RegisterInstance(Mock.Of<IDimensionBrowserModulesProvider>(p => p.DimensionBrowserModules() == (IReadOnlyList<global::ObmeDor.CubeModel.ModuleName>)new global::ObmeDor.CubeModel.ModuleName[0]));
            var container = builder.Build();

            // Generate gets no security roles, server version 13.0, no last-processed timestamps,
            // nothing updated, a cube configuration of 4 and the mocked warehouse.
            var alter = container.Resolve<IAlterGeneratorBuilder>().BuildDatabaseAlterGenerator().Generate(model, Mock.Of<IPublishedModelVersionProvider>(),
                new ModelSecurity(new ResolvedModelRole[0]), new Version(13, 0), new CubeLastProcessedTimestamps(), AccumulatedUpdatedTimestamps.NothingUpdated,
                new AnalysisServicesCubeConfiguration(4), warehouse);
            // The alter command is serialized to XML text and parsed back so it can be queried
            // with LINQ to XML.
            var xmla = XElement.Parse(SerializationHelper.Serialize(alter));

            // Every element is in the engine namespace; lookups without it find nothing and return
            // null.
            XNamespace ns = "http://schemas.microsoft.com/analysisservices/2003/engine";
            var database = xmla.Element(ns + "ObjectDefinition").Element(ns + "Database");
            // The alter's Object part names the database by its id.
            Assert.Equal("Sales", (string)xmla.Element(ns + "Object").Element(ns + "DatabaseID"));
            Assert.Equal("Data Source=localhost;Initial Catalog=Sales", (string)database.Descendants(ns + "DataSource").Single().Element(ns + "ConnectionString"));
            Assert.Contains("Customer", database.Descendants(ns + "DataSourceView").Single().ToString());
            // The names are sorted before comparing, so the attribute order in the XMLA does not
            // matter here.
            Assert.Equal(new[] { "CustomerKey", "CustomerName" }, database.Element(ns + "Dimensions").Element(ns + "Dimension").Descendants(ns + "Attribute")
                .Select(a => (string)a.Element(ns + "Name")).OrderBy(n => n));
            var dimension = database.Element(ns + "Dimensions").Element(ns + "Dimension");
            // Each level names its attribute only by ID through SourceAttributeID. The ID is
            // looked up among the dimension's attributes to get its name, and the order must stay
            // name, then key.
            Assert.Equal(new[] { "CustomerName", "CustomerKey" }, dimension.Element(ns + "Hierarchies").Element(ns + "Hierarchy").Descendants(ns + "Level")
                .Select(l => (string)dimension.Descendants(ns + "Attribute").Single(a => (string)a.Element(ns + "ID") == (string)l.Element(ns + "SourceAttributeID")).Element(ns + "Name")));
            // Single fails if there is more than one measure group, for example if the customer
            // pipeline also produced one.
            var measureGroup = database.Element(ns + "Cubes").Element(ns + "Cube").Element(ns + "MeasureGroups").Elements(ns + "MeasureGroup").Single();
            Assert.Equal("Sales", (string)measureGroup.Element(ns + "Name"));
            // The measure group has one dimension, from the customer relationship. Its granularity
            // attribute is keyed on the sales column SaleCustomer, not on CustomerKey.
            var granularity = measureGroup.Element(ns + "Dimensions").Elements(ns + "Dimension").Single().Descendants(ns + "Attribute")
                .Single(a => (string)a.Element(ns + "Type") == "Granularity");
            Assert.Equal("SaleCustomer", (string)granularity.Descendants(ns + "ColumnID").Single());
        }
    }
}
