using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.AI;
using ObmeDor.Core.DomainModel.Pipelines;
using Pelvazo.Web.Core.Copilot;

namespace ObmeDor.UI.Helper.PromptedSql
{
    /// <summary>
    /// Turns a prompted calculated column's prompt into a SQL expression over the step's columns
    /// (written from GenerateColumnSqlCommand): the portal's SQL-generation chat client answers with
    /// the expression, a summary and how volatile the expression is.
    /// </summary>
    public class SqlExpressionGenerator
    {
        private readonly ICopilotClientProvider _copilotClientProvider;

        public SqlExpressionGenerator(ICopilotClientProvider copilotClientProvider)
        {
            _copilotClientProvider = copilotClientProvider;
        }

        public async Task<GeneratedSqlExpression> GenerateExpressionWithSummary(IPipeline pipeline, Guid stepId, string prompt)
        {
            // The columns a calculation of the step can use, written as the expression refers to them.
            IEnumerable<string> columns = pipeline[stepId].GetPreCalculationSchema().Columns
                .Select(c => $"@INALIAS.[{c.Name.Database}] ({c.Name.Display}, {c.DataType.FriendlyName})");

            string instructions =
                "Write one SQL Server scalar expression for a calculated column of a data pipeline step." + Environment.NewLine +
                "Refer to the step's columns only as written in this list:" + Environment.NewLine +
                string.Join(Environment.NewLine, columns) + Environment.NewLine +
                "Answer with Expression (null when the request can't be met with these columns), Summary (what the expression does, " +
                "or why there is none), Volatility (Deterministic when the value never changes once computed, Volatile when it may " +
                "change at every load, Conditional when it may change until a condition holds) and StabilizesWhen (that condition as a " +
                "SQL predicate, for Conditional only).";

            using IChatClient client = _copilotClientProvider.ForSqlGeneration();
            ChatResponse<GeneratedSqlExpression> response = await client.GetResponseAsync<GeneratedSqlExpression>(
                new[] { new ChatMessage(ChatRole.System, instructions), new ChatMessage(ChatRole.User, prompt) }).ConfigureAwait(false);

            return response.Result;
        }
    }

    /// <summary>The generator's answer: the expression (null when none), its summary and volatility.</summary>
    public record GeneratedSqlExpression(string? Expression, string? Summary, ExpressionVolatilityKind? Volatility, string? StabilizesWhen);

    public enum ExpressionVolatilityKind
    {
        Deterministic,
        Volatile,
        Conditional
    }

    /// <summary>How an expression's value behaves over loads, and the condition after which a conditional one stops changing.</summary>
    public record ExpressionVolatility(ExpressionVolatilityKind? Kind, string? StabilizesWhen)
    {
        public bool IsDeterministic => Kind == ExpressionVolatilityKind.Deterministic;

        public bool IsVolatile => Kind == ExpressionVolatilityKind.Volatile;

        public bool IsConditional => Kind == ExpressionVolatilityKind.Conditional;
    }
}
