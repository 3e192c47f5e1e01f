/*
 * Builds a two-column pipeline with analytics turned on and turns it into a cube-model dimension
 * through the container's dimension generator. It then serializes that dimension to XMLA and
 * parses the result back as XML. The assertions check that the key column becomes the attribute
 * with Key usage. They also check that the hierarchy's levels point, through their
 * SourceAttributeID, at the attributes for the name and key columns, in the order given.
 */
using System.Linq;
using System.Xml.Linq;
using GarmeFen.Core.Localization;
using Moq;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;
using ObmeDor.CubeModelBuilders;
using Pelvazo.DependencyInjection.Autofac;
using Xunit;

namespace ObmeDor.AnalyticEngine.AnalysisServices.Tests
{
    /// <summary>
    /// A pipeline (key and name column, a hierarchy on the name) built into its cube-model dimension by 049's
    /// generators and written as XMLA by 065's, as the database generator does for each dimension-enabled pipeline.
    /// </summary>
    public class PipelineDimensionXmlaTests
    {
        [Fact]
        public void A_pipeline_becomes_a_dimension_with_its_key_attribute_and_hierarchy()
        {
            var key = new Column(new ColumnId("CustomerKey"), new DisplayName("CustomerKey"), new IntegerDataType());
            var name = new Column(new ColumnId("CustomerName"), new DisplayName("CustomerName"), new IntegerDataType());
            var pipelineName = new PipelineName(new LocalizableString("Customer"), new DatabaseName("Customer"), false);
            var analytics = new PipelineAnalytics(pipelineName) { DimensionEnabled = true };
            // The primary key column is the one the assertion expects as the attribute with Usage
            // Key. The name column becomes an attribute only because its attribute analytics are
            // enabled on the next line.
            analytics.SetPrimaryKeyColumn(new LocalColumnReference(key));
            analytics[name.Id].AttributeAnalytics.Enabled = true;
            // Levels are listed name first, then key, and the final assertion expects that order
            // back in the XMLA.
            analytics.AddHierarchy(new HierarchyAnalytics(new HierarchyId("ByName"), new LocalizableString("By Name"), new LocalizableString("By Name"),
                true, new[] { new HierarchyLevel(name.Id), new HierarchyLevel(key.Id) }, false));
            // With empty steps and translations, the generator has nothing but the two-column
            // schema to work from.
            var pipeline = Mock.Of<IPipeline>(p => p.Id == DomainObjectId.New() && p.DerivedPipelineName == pipelineName
                && p.Steps == new ObmeDor.Core.DomainModel.Pipelines.Steps.IStep[0] && p.ColumnCaptions == new ColumnTranslations() && p.ColumnDescriptions == new ColumnTranslations()
                && p.Analytics == analytics && p.Schema == new PipelineTableSchema(new IColumn[] { key, name }));
            var model = Mock.Of<IReadOnlyModel>(m => m.DefaultCultureName == "en-US" && m.AllPipelines == new[] { pipeline });

            var builder = new AutofacContainerBuilder();
            // Attributed classes from the domain-model, cube-model-builder and Analysis Services
            // assemblies are all registered, so both generators resolve with their real
            // dependencies.
            builder.RegisterAttributedClasses(typeof(IPipeline).Assembly, typeof(DimensionGenerator).Assembly, typeof(AnalysisServicesCubeGenerationModule).Assembly);
            builder.RegisterModule(new AnalysisServicesCubeGenerationModule());
            builder.RegisterInstance(model);
            var container = builder.Build();

            var dimension = container.Resolve<CubeModelBuilders.IDimensionGenerator>().Generate(model, pipeline);
            // The configuration's 4 and the true flag are passed as they stand. The XMLA string is
            // parsed so it can be queried element by element.
            var xmla = XElement.Parse(SerializationHelper.Serialize(container.Resolve<CubeGeneration.Dimensions.IDimensionGenerator>()
                .Generate(dimension, new AnalysisServicesCubeConfiguration(4), true)));

            var attributes = xmla.Element("Attributes").Elements("Attribute").ToArray();
            Assert.Equal(2, attributes.Length);
            Assert.Equal("CustomerKey", (string)attributes.Single(a => (string)a.Element("Usage") == "Key").Element("Name"));
            // Each level's SourceAttributeID is matched to an attribute's ID to get that
            // attribute's name, so the check holds whatever IDs the generator assigns.
            Assert.Equal(new[] { "CustomerName", "CustomerKey" }, xmla.Element("Hierarchies").Element("Hierarchy").Element("Levels").Elements("Level")
                .Select(l => (string)attributes.Single(a => (string)a.Element("ID") == (string)l.Element("SourceAttributeID")).Element("Name")));
        }
    }
}
