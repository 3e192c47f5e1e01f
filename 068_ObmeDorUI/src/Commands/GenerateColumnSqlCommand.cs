/*
 * Generates a SQL expression for a prompted calculated column and stores it in the step's column
 * settings. Execute runs the work inside the validation runner. The column settings are found by
 * StepId and ColumnId, and the prompt goes to the generator. The generator's summary is stored as
 * SQL comment lines above the expression. On success, an incremental override condition is derived
 * from the volatility and the applier is invoked. On failure, a commented fallback of 0 is stored
 * and nothing is applied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Helper.PromptedSql;
using ObmeDor.UICommon.Validation;
using Pelvazo.Text;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
    /// <summary>
    /// Asynchronous command that generates a SQL expression for a prompted calculated column.
    /// </summary>
    [UsedInTypeScript]
    public class GenerateColumnSqlCommand : IAsyncCommand
    {
        private readonly IValidationRunner mej;
        private readonly ICalculatedColumnExpressionApplier mek;
        private readonly SqlExpressionGenerator mel;
        private readonly IPipeline mem;

        public GenerateColumnSqlCommand(IValidationRunner validationRunner, ICalculatedColumnExpressionApplier calculatedColumnExpressionApplier, SqlExpressionGenerator sqlExpressionGenerator, IPipeline pipeline)
        {
            mej = validationRunner;
            mek = calculatedColumnExpressionApplier;
            mel = sqlExpressionGenerator;
            mem = pipeline;
        }

        /// <summary>
        /// The identifier of the step to generate expression for.
        /// </summary>
        public required Guid StepId { get; set; }

        /// <summary>
        /// The column identifier to generate SQL expression for.
        /// </summary>
        public required string ColumnId { get; set; }

        /// <summary>
        /// Work runs through the validation runner rather than directly, so the runner wraps the
        /// whole generation and any exception it raises.
        /// </summary>
        public Task Execute() => mej.RunAndValidateAsync(ExecuteWithValidation);

        private async Task ExecuteWithValidation()
        {
            IHydratedCalculationSettings calc = mem[StepId].CalculationTransformSettings.GetColumnSettings(new ColumnId(ColumnId));
            IHydratedSqlExpressionCalculationSettings? sqlCalculation = calc as IHydratedSqlExpressionCalculationSettings;
            // Only SQL-expression calculation settings carry a prompt, so any other column type
            // stops here before the generator is called.
            if (sqlCalculation is null)
            {
                throw new InvalidOperationException("Column is not a prompted calculated column.");
            }

            GeneratedSqlExpression generated = await mel.GenerateExpressionWithSummary(mem, StepId, sqlCalculation.Prompt);

            if (generated.Expression is null)
            {
                // With summary "a\nb" this stores "--I couldn't…", "--a", "--b" and "0", so the
                // column still holds a valid literal expression.
                List<string> failureLines = new List<string> { "--I couldn't generate an expression for that prompt" };
                failureLines.AddRange(SummaryLines(generated.Summary).Select(line => "--" + line));
                failureLines.Add("0");
                sqlCalculation.Expression = string.Join(Environment.NewLine, failureLines);
                sqlCalculation.IncrementalOverrideCondition = string.Empty;
            }
            else
            {
                string expressionText = generated.Expression;
                List<string> expressionLines = new List<string>();
                expressionLines.AddRange(SummaryLines(generated.Summary).Select(line => "--" + line));
                expressionLines.Add(expressionText);
                sqlCalculation.Expression = string.Join(Environment.NewLine, expressionLines);
                // A null volatility clears any earlier override condition instead of keeping a
                // stale one.
                sqlCalculation.IncrementalOverrideCondition = generated.Volatility is null
                    ? string.Empty
                    : sqlCalculation.IncrementalOverrideCondition = GenerateIncrementalOverrideCondition(new ExpressionVolatility(generated.Volatility, generated.StabilizesWhen));

                // The applier is called only on success, so the failure fallback is saved but not
                // applied.
                await mek.Apply(mem, StepId, new ColumnId(ColumnId), System.Threading.CancellationToken.None);
            }
        }

        /// <summary>
        /// Newlines are normalized before splitting so mixed line endings split cleanly, and empty
        /// lines are dropped; a null summary yields no lines.
        /// </summary>
        private IEnumerable<string> SummaryLines(string? resultSummary) => resultSummary?.NormalizeNewLines().Split(Environment.NewLine).NotNullOrEmpty() ??
                                                                           Array.Empty<string>();

        /// <summary>
        /// Only a conditional volatility with a non-null StabilizesWhen gives a condition: "x &gt;
        /// 0" becomes a comment line followed by "NOT (x &gt; 0)". Every other case gives an empty
        /// string.
        /// </summary>
        private string GenerateIncrementalOverrideCondition(ExpressionVolatility? volatility) => volatility switch
        {
            { IsDeterministic: true } => string.Empty,
            { IsConditional: true, StabilizesWhen: { } condition } => $"--Expression is volatile until condition is met{Environment.NewLine}NOT ({condition})",
            ExpressionVolatility { IsVolatile: true } => string.Empty,
            _ => string.Empty
        };
    }
}
