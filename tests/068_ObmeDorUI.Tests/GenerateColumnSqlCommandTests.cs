/*
 * Tests the column SQL generation command with a stub chat client. The client records every
 * message it is sent and always returns one fixed JSON answer. The real SQL expression generator
 * turns that answer into the column's expression and incremental override condition, and the
 * command then asks the mocked applier to apply the column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.AI;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Commands;
using ObmeDor.UI.Helper.PromptedSql;
using ObmeDor.UI.Validation;
using Pelvazo.Web.Core.Copilot;
using Xunit;

namespace ObmeDor.UI.Tests;

public class GenerateColumnSqlCommandTests
{
    // The SQL-generation chat client's answer, as the service sends it.
    private sealed class AnsweringChatClient(string answer) : IChatClient
    {
        /// <summary>
        /// Keeps every message sent, in order, so the test can check what the prompt contained.
        /// </summary>
        public List<ChatMessage> Asked { get; } = new();

        public Task<ChatResponse> GetResponseAsync(IEnumerable<ChatMessage> messages, ChatOptions? options = null, CancellationToken cancellationToken = default)
        {
            Asked.AddRange(messages);
            return Task.FromResult(new ChatResponse(new ChatMessage(ChatRole.Assistant, answer)));
        }

        /// <summary>
        /// Only the non-streaming call is expected, so streaming throws and any use of it fails the
        /// test.
        /// </summary>
        public IAsyncEnumerable<ChatResponseUpdate> GetStreamingResponseAsync(IEnumerable<ChatMessage> messages, ChatOptions? options = null, CancellationToken cancellationToken = default) => throw new NotSupportedException();

        public object? GetService(Type serviceType, object? serviceKey = null) => null;

        public void Dispose() { }
    }

    [Fact]
    public async Task A_prompted_column_gets_the_generated_expression_under_its_summary_and_a_stop_condition()
    {
        var stepId = Guid.NewGuid();
        // SetupAllProperties makes every property keep what is written to it, so the results are
        // read straight from this object.
        var sql = new Mock<IHydratedSqlExpressionCalculationSettings>().SetupAllProperties().Object;
        sql.Prompt = "amount net of tax until the order is closed";
        var step = Mock.Of<IStep>(s => s.CalculationTransformSettings.GetColumnSettings(new ColumnId("Net")) == sql
            && s.GetPreCalculationSchema() == new PipelineTableSchema(new IColumn[] { new Column(new ColumnId("Amount"), new DisplayName("Amount"), new IntegerDataType()) }));
        var pipeline = Mock.Of<IPipeline>(p => p[stepId] == step);
        // In the answer, Summary has two lines, Volatility is Conditional and StabilizesWhen holds
        // the condition. All three show up in the asserted expression and override condition.
        var client = new AnsweringChatClient("{\"Expression\":\"@INALIAS.[Amount] * 0.8\",\"Summary\":\"Takes off tax.\\nRounds nothing.\",\"Volatility\":\"Conditional\",\"StabilizesWhen\":\"@INALIAS.[Closed] = 1\"}");
        var applier = new Mock<ICalculatedColumnExpressionApplier>();

        await new GenerateColumnSqlCommand(new ValidationRunner(Mock.Of<IViewStateValidationManager>(), Serilog.Core.Logger.None), applier.Object,
            new SqlExpressionGenerator(Mock.Of<ICopilotClientProvider>(c => c.ForSqlGeneration() == client)), pipeline) { StepId = stepId, ColumnId = "Net" }.Execute();

        // Each summary line becomes a comment line prefixed with two dashes, placed before the
        // expression and joined with the platform newline.
        Assert.Equal(string.Join(Environment.NewLine, "--Takes off tax.", "--Rounds nothing.", "@INALIAS.[Amount] * 0.8"), sql.Expression);
        // The Conditional answer becomes a comment line plus the negated StabilizesWhen condition,
        // so the override holds while the condition is not yet met.
        Assert.Equal("--Expression is volatile until condition is met" + Environment.NewLine + "NOT (@INALIAS.[Closed] = 1)", sql.IncrementalOverrideCondition);
        // The user's prompt is sent unchanged as one of the messages.
        Assert.Contains(client.Asked, m => m.Text == sql.Prompt);
        // The first message names the input column in the @INALIAS form, built from the step's
        // pre-calculation schema.
        Assert.Contains("@INALIAS.[Amount]", client.Asked.First().Text);
        applier.Verify(a => a.Apply(pipeline, stepId, new ColumnId("Net"), It.IsAny<CancellationToken>()));
    }
}
