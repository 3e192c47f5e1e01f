/*
 * Runs UpdateOpenAIConfigurationCommand against a mocked REST step. It checks that the query and
 * parameter column are written into the advanced query while the system prompt already set there
 * is kept.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Commands;
using ObmeDor.UI.Commands.Pipeline.Step.Rest;
using ObmeDor.UI.Validation;
using Xunit;

namespace ObmeDor.UI.Tests;

public class UpdateOpenAIConfigurationCommandTests
{
    [Fact]
    public async Task The_query_and_parameter_columns_go_into_the_advanced_query_and_its_system_prompt_stays()
    {
        var stepId = Guid.NewGuid();
        var settings = RestSettings.New();
        // Each nesting level is copied with a with expression, so the system prompt is the only
        // difference from RestSettings.New().
        settings = settings with { OpenAIConfiguration = settings.OpenAIConfiguration with { Query = settings.OpenAIConfiguration.Query with {
            AdvancedQuery = settings.OpenAIConfiguration.Query.AdvancedQuery with { SystemPrompt = "You are terse." } } } };
        var step = new Mock<IRestStep>();
        // SetupProperty lets the command's assignment to RestSettings be read back from the mock,
        // which the final assert relies on.
        step.SetupProperty(s => s.RestSettings, settings);
        // Review is in the step's input schema, so the parameter column id given to the command
        // names an existing column.
        step.Setup(s => s.InputSchema).Returns(new PipelineTableSchema(new IColumn[] { new Column(new ColumnId("Review"), new DisplayName("Review"), new IntegerDataType()) }));
        var pipeline = Mock.Of<IPipeline>(p => p[stepId] == step.Object);

        await new UpdateOpenAIConfigurationCommand(pipeline, new ValidationRunner(Mock.Of<IViewStateValidationManager>(), Serilog.Core.Logger.None))
            { StepId = stepId, Query = "Summarise {0}", ParameterColumnIds = new[] { "Review" } }.Execute();

        var advanced = step.Object.RestSettings.OpenAIConfiguration.Query.AdvancedQuery;
        // A single tuple compares the kept prompt, the new query and the only parameter column in
        // one assert.
        Assert.Equal(("You are terse.", "Summarise {0}", "Review"), (advanced.SystemPrompt, advanced.Query, advanced.ParameterColumns.Single()!.ColumnId.Value));
    }
}
