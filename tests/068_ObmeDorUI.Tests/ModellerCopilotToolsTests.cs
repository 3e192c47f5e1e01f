/*
 * Resolves the modeller copilot tools for one model from the plug-in container and calls their
 * GetPipelines method the way an AI function call would. The call goes through AIFunctionFactory
 * with the method's CopilotTool description and the copilot JSON options. The mocked user resource
 * service returns the model resource, and the mocked factory turns it into a read-only model
 * exposing one pipeline, whose state carries two steps and one cube relationship. The answer is
 * checked as JSON text for names, ids, step type and step count.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Serialization;
using Microsoft.Extensions.AI;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Source;
using ObmeDor.UI.Controllers.Copilot.Tools;
using ObmeDor.UI.Resources;
using ObmeDor.UI.Resources.DomainReferences;
using ObmeDor.UI.Resources.Repository;
using Pelvazo.DataSource.Api.Common.Schema;
using Xunit;

namespace ObmeDor.UI.Tests;

public class ModellerCopilotToolsTests
{
    // The modeller copilot's tools for the open model (resolved from the plug-in's registrations) are offered to the
    // model as the portal's agent offers an IToolSource: its [CopilotTool] methods. A GetPipelines call is answered from
    // the model: the pipeline's name and description, its steps and its relationship to the pipeline it looks up.
    [Fact]
    public async Task The_get_pipelines_tool_answers_the_models_pipeline_with_its_steps_and_relationships()
    {
        // The static type-info manager lists PipelineResource as its only resource type and gives
        // every type a null type info.
        ResourceTypeInfoManager.Instance = Mock.Of<IResourceTypeInfoManager>(m => m.GetTypeInfo(It.IsAny<Type>()) == new NullResourceTypeInfo() && m.ResourceTypes == new[] { typeof(PipelineResource) });
        var model = new ModelResource { Name = new LocalizableString("Sales model"), Data = new ModelState(new ModelName(new LocalizableString("Sales"))) };
        var dataSource = new DataSourceReferenceState(DomainObjectId.New(), Guid.NewGuid(), "ERP");
        var customers = new PipelineReferenceState(DomainObjectId.New(), Guid.NewGuid(), "Customers");
        // Orders loads the whole dbo.Order table from the ERP data source reference as a full
        // refresh.
        var orders = new PipelineState(new PipelineName(new LocalizableString("Orders"), new DatabaseName("Orders"), true),
            new FromDataSourceTableLoaderState(dataSource, new VirtualTableId("dbo", "Order"), AdditionalTablesSelection.Empty, SourceLoadType.FullRefresh));
        orders.AddStep(new InitialPassThroughStepState("Source", new PipelineTableSchema()));
        orders.AddStep(new MappingStepState(Guid.NewGuid(), "Clean", new PipelineTableSchema()));
        // The relationship points at the Customers pipeline reference, whose id must appear in the
        // answer.
        orders.CubeRelationshipsState.AddCubeRelationship(new CubeRelationshipState(customers, new LocalizableString("Customer")));
        // The pipeline mock returns the real orders state for State, so the steps and the
        // relationship come from that object, while the description exists only on the mock.
        var pipeline = new Mock<IPipeline>();
        pipeline.Setup(p => p.Id).Returns(orders.Id);
        pipeline.Setup(p => p.Name).Returns(orders.Name);
        pipeline.Setup(p => p.Description).Returns(new LocalizableString("Sales orders from the ERP"));
        pipeline.Setup(p => p.State).Returns(orders);
        pipeline.Setup(p => p.Schema).Returns(new PipelineTableSchema());
        var readModel = Mock.Of<IReadOnlyModel>(m => m.AllPipelines == new[] { pipeline.Object });

        // Starts from the same plug-in container the module tests build, then registers the
        // services the tools use to read the model.
        var builder = ModellerModuleContainerTests.PluginContainer();
        builder.RegisterInstance(Mock.Of<IUserResourceService>(s => s.GetResourceForRead(model.Id) == model)).As<IUserResourceService>();
        builder.RegisterInstance(Mock.Of<IInsecureResourceService>()).As<IInsecureResourceService>();
        builder.RegisterInstance(Mock.Of<IResourceRepository>()).As<IResourceRepository>();
        builder.RegisterInstance(Mock.Of<IPersistenceManager>()).As<IPersistenceManager>();
        // The factory maps exactly this model resource to the read-only model, so the tools must
        // look up the model by the id they were scoped to.
        builder.RegisterInstance(Mock.Of<IReadOnlyModelFactory>(f => f.Create(model) == readModel)).As<IReadOnlyModelFactory>();
        // CreateScopedTools binds the tool set to this model's id, and the result is used through
        // the IToolSource interface.
        IToolSource tools = builder.Build().Resolve<IModellerCopilotTools>().CreateScopedTools(model.Id);

        // The method is found by name through reflection, as a tool-source method would be
        // offered.
        var method = tools.GetType().GetMethod("GetPipelines")!;
        var function = AIFunctionFactory.Create(method, tools, new AIFunctionFactoryOptions
        {
            Description = method.GetCustomAttribute<CopilotToolAttribute>()!.Description,
            SerializerOptions = JsonSerializationOptions.ForCopilot,
        });
        // An empty id list is passed, and the single pipeline is still expected back, so an empty
        // list must not filter every pipeline out.
        var answer = (await function.InvokeAsync(new AIFunctionArguments
        {
            ["pipelineIdList"] = Array.Empty<Guid>(), ["includeDescription"] = true, ["includeSteps"] = true, ["includeRelationships"] = true,
        }))!.ToString();

        Assert.Contains("\"Orders\"", answer);
        Assert.Contains("Sales orders from the ERP", answer);
        Assert.Contains(orders.Id.Value.ToString(), answer);
        Assert.Contains(customers.Id.Value.ToString(), answer);
        Assert.Contains("\"Clean\"", answer);
        // Step types are written as lower-case words, and the camel-cased property name reflects
        // the copilot serializer options.
        Assert.Contains("\"stepType\":\"initial pass through\"", answer);
        // The answer must parse as an array holding exactly one pipeline object, whose Steps
        // property (matched ignoring case) contains the two added steps.
        Assert.Equal(2, Assert.Single(System.Text.Json.JsonDocument.Parse(answer).RootElement.EnumerateArray())
            .EnumerateObject().Single(p => p.Name.Equals("Steps", StringComparison.OrdinalIgnoreCase)).Value.GetArrayLength());
    }
}
