/*
 * Resolves the GraphQL controller from the plugin container, with the resource services replaced
 * by mocks, and sends it a query for one model's pipelines and data sources. The mocks return the
 * model by its id, and one pipeline or one data source depending on which resource-type filter the
 * search gets. The test runs the controller's result against a mocked HTTP response and parses the
 * JSON it wrote.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using Moq;
using Newtonsoft.Json.Linq;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Controllers;
using ObmeDor.UI.Resources;
using Pelvazo.Serialization;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class GraphQLControllerTests
    {
        // The modeller's GraphQL endpoint, as the portal's container builds it: a client asks for a model's pipelines and
        // data sources and gets the JSON answer the controller writes to the response.
        [Fact]
        public async Task A_query_for_a_models_pipelines_and_data_sources_is_answered_through_the_modellers_schema()
        {
            // Resource's constructor reads only the type's schema version.
            ResourceTypeInfoManager.Instance = Mock.Of<IResourceTypeInfoManager>(m => m.GetTypeInfo(It.IsAny<Type>()) == new NullResourceTypeInfo());
            // The resource name differs from the model name inside Data, so the assertion on name
            // shows that the resource's name is the one returned.
            var model = new ModelResource { Name = new LocalizableString("Sales model"), Data = new ObmeDor.Core.DomainModel.ModelState(new ModelName(new LocalizableString("Sales"))) };
            var pipelineId = Guid.NewGuid();
            // The pipeline id lives in the extended properties, apart from the resource's own Id,
            // and the query is expected to return this inner id.
            var pipeline = new ResourceProperties { Id = Guid.NewGuid(), Name = new LocalizableString("Orders"), ExtendedProperties = new SerializableUnknownType<object>(new PipelineResourceProperties { PipelineId = pipelineId }) };
            var dataSourceId = Guid.NewGuid();
            var dataSource = new ResourceProperties { Id = Guid.NewGuid(), Name = new LocalizableString("ERP"), ExtendedProperties = new SerializableUnknownType<object>(new DataSourceResourceProperties { DataSourceId = dataSourceId, IsOffline = true }) };

            var userResources = new Mock<IUserResourceService>();
            userResources.Setup(r => r.GetResourceForRead(model.Id)).Returns(model);
            var resources = new Mock<IInsecureResourceService>();
            // Each search is matched by the type of its single filter, so pipelines and data
            // sources come from separate calls to the same method.
            resources.Setup(r => r.SearchDescendantResourceProperties(model.Id, It.Is<ISearchFilter[]>(f => f.Single() is CachedResourceTypeFilter<PipelineResource>))).Returns(new[] { pipeline });
            resources.Setup(r => r.SearchDescendantResourceProperties(model.Id, It.Is<ISearchFilter[]>(f => f.Single() is CachedResourceTypeFilter<DataSourceResource>))).Returns(new[] { dataSource });

            // Starts from the container the modeller module tests build; the mocks and the
            // controller type are added to it before it is built.
            var builder = ModellerModuleContainerTests.PluginContainer();
            builder.RegisterInstance(userResources.Object).As<IUserResourceService>();
            builder.RegisterInstance(resources.Object).As<IInsecureResourceService>();
            builder.RegisterInstance(Mock.Of<IResourceAncestryService>()).As<IResourceAncestryService>();
            builder.RegisterType<GraphQLController>();
            var controller = builder.Build().Resolve<GraphQLController>();

            // The id travels as a variable bound to $id, and the inline fragment on Model selects
            // the fields only a model has.
            var result = await controller.Query(new GraphQLQuery
            {
                Query = "query($id: ID!) { loadResource(id: $id) { name ... on Model { databaseName pipelines { name pipelineId } dataSources { name dataSourceId isOffline } } } }",
                Variables = new JObject { ["id"] = model.Id.ToString() },
            });

            var json = JObject.Parse(Body(result));
            // Passing the whole JSON as the message shows any GraphQL errors when this assertion
            // fails.
            Assert.True(json["errors"] == null, json.ToString());
            var loaded = json["data"]!["loadResource"]!;
            Assert.Equal("Sales model", (string)loaded["name"]!);
            var pipelines = (JArray)loaded["pipelines"]!;
            Assert.Equal("Orders", (string)pipelines.Single()["name"]!);
            Assert.Equal(pipelineId, Guid.Parse((string)pipelines.Single()["pipelineId"]!));
            var dataSources = (JArray)loaded["dataSources"]!;
            Assert.Equal("ERP", (string)dataSources.Single()["name"]!);
            Assert.Equal(dataSourceId, Guid.Parse((string)dataSources.Single()["dataSourceId"]!));
            Assert.True((bool)dataSources.Single()["isOffline"]!);
        }

        // What the controller's result writes to the response body.
        private static string Body(ActionResult result)
        {
            // The body is collected in a StringWriter behind Response.Output, and ContentType is
            // tracked so that a value set on it is kept.
            var output = new StringWriter();
            var response = new Mock<HttpResponseBase>();
            response.SetupProperty(r => r.ContentType);
            response.Setup(r => r.Output).Returns(output);
            var http = new Mock<HttpContextBase>();
            http.Setup(h => h.Response).Returns(response.Object);
            // Only the HttpContext is supplied in the controller context, and the body is whatever
            // the result wrote to Output.
            result.ExecuteResult(new ControllerContext { HttpContext = http.Object });
            return output.ToString();
        }
    }
}
