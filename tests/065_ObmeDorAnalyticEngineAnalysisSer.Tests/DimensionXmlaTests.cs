/*
 * Builds a cube-model dimension directly, without a pipeline, and runs it through the
 * IDimensionGenerator resolved from a container. The container holds the cube generation assembly
 * and module, a real CubeIdEncoder and a model mock that only supplies the default culture. The
 * serialized XMLA has no namespace. The checks cover its name, its data source view, the key
 * attribute's usage and key column type, the attribute relationship, the hierarchy level and the
 * JSON link annotation.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Moq;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dimensions;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel;
using ObmeDor.CubeModel;
using ObmeDor.CubeModel.DataTypes;
using Pelvazo.DependencyInjection.Autofac;
using GarmeFen.Core.Resources.DataSources;
using Xunit;
using DeepLinkAnnotation = GarmeFen.Core.Resources.DataSources.DeepLinkAnnotation;

namespace ObmeDor.AnalyticEngine.AnalysisServices.Tests
{
    /// <summary>
    /// A pipeline's dimension (key, a name attribute that is a property of it, a hierarchy on it, a link template)
    /// turned into its XMLA by the generators the modeller registers (attributes plus the cube generation module).
    /// </summary>
    public class DimensionXmlaTests
    {
        /// <summary>
        /// Localized text with no translations.
        /// </summary>
        private static CLocalizedString Text(string value) => new(value, new CTranslation[0]);

        /// <summary>
        /// Every column is an integer in the Customer table.
        /// </summary>
        private static CColumn Column(string name) => new(new CColumnName(name), new CTableId("Customer"), new IntegerCubeDataType());

        [Fact]
        public void A_pipeline_dimension_becomes_its_xmla_with_keys_hierarchy_and_link_annotation()
        {
            var builder = new AutofacContainerBuilder();
            builder.RegisterAttributedClasses(typeof(AnalysisServicesCubeGenerationModule).Assembly);
            builder.RegisterModule(new AnalysisServicesCubeGenerationModule());
            builder.RegisterInstance<ICubeIdEncoder>(new CubeIdEncoder());
            builder.RegisterInstance(Mock.Of<IReadOnlyModel>(m => m.DefaultCultureName == "en-US"));
            var generator = builder.Build().Resolve<IDimensionGenerator>();

            // The key attribute is ordered by key and marked IsKey; its key and name columns are
            // both CustomerKey.
            var key = new DimensionAttribute(new AttributeId("CustomerKey"), new AttributeName("Customer Key"), Text("Customer Key"), null,
                OrderBy.Key, AttributeDisplayType.Regular, new[] { Column("CustomerKey") }, Column("CustomerKey"), null,
                AttributeType.Regular, IsKey: true);
            var name = new DimensionAttribute(new AttributeId("CustomerName"), new AttributeName("Customer Name"), Text("Customer Name"), null,
                OrderBy.Name, AttributeDisplayType.Regular, new[] { Column("CustomerName") }, Column("CustomerName"), null,
                AttributeType.Regular);
            // The only level refers to the name attribute by its id, not by its name.
            var hierarchy = new CHierarchy(new HierarchyId("ByName"), new HierarchyName("By Name"), Text("By Name"), null,
                new[] { new CHierarchyLevel(new AttributeId("CustomerName"), new HierarchyLevelName("Name"), Text("Name"), null) });
            var dimension = new Dimension(new DimensionId("Customer"), new DimensionName("Customer"), Text("Customer"), null,
                AnalyticsDimensionType.Regular, new[] { key, name }, new[] { hierarchy })
            {
                // The annotation is keyed by the attribute's display name and holds a URL template
                // with its list of columns.
                LinkAttributes = new Dictionary<string, DeepLinkAnnotation> { ["Customer Name"] = new("https://localhost/c/{0}", new[] { "CustomerKey" }) }
            };

            // The call passes the dimension, a cube configuration of 4 and true.
            var xmla = XElement.Parse(SerializationHelper.Serialize(generator.Generate(dimension, new AnalysisServicesCubeConfiguration(4), true)));

            // Finds an attribute element by its Name; Single fails if it is missing or appears
            // twice.
            XElement Attribute(string attributeName) => xmla.Element("Attributes").Elements("Attribute").Single(a => (string)a.Element("Name") == attributeName);
            var keyXml = Attribute("Customer Key");
            var nameId = (string)Attribute("Customer Name").Element("ID");
            Assert.Equal("Customer", (string)xmla.Element("Name"));
            // The data source view id is fixed text, whatever the dimension.
            Assert.Equal("Pelvazo Data Source View", (string)xmla.Element("Source").Element("DataSourceViewID"));
            // The key comes from IsKey, and an integer cube column is written with data type
            // BigInt.
            Assert.Equal(("Key", "CustomerKey", "BigInt"), ((string)keyXml.Element("Usage"),
                (string)keyXml.Descendants("KeyColumn").Single().Descendants("ColumnID").Single(),
                (string)keyXml.Descendants("KeyColumn").Single().Element("DataType")));
            // The name attribute is a property of the key, and the hierarchy's level stands on it.
            Assert.Equal(nameId, (string)keyXml.Descendants("AttributeRelationship").Single().Element("AttributeID"));
            // The level points at the generated ID rather than the name, so IDs are compared.
            var level = xmla.Element("Hierarchies").Element("Hierarchy").Element("Levels").Element("Level");
            Assert.Equal(nameId, (string)level.Element("SourceAttributeID"));
            // The link template travels as the dimension's annotation, in JSON by attribute name.
            var annotation = xmla.Element("Annotations").Element("Annotation");
            // The annotation's name is the shared constant.
            Assert.Equal(AnnotationNames.LinkAttributeAnnotationName, (string)annotation.Element("Name"));
            // Carriage returns are removed so the check holds with either line ending. The
            // expected text is indented JSON with the template under "Url".
            Assert.Contains("\"Customer Name\": {\n    \"Url\": \"https://localhost/c/{0}\"", ((string)annotation.Element("Value")).Replace("\r", ""));
        }
    }
}
