using System;
using System.Linq;
using System.Text.RegularExpressions;
using Autofac.AttributeExtensions;
using Serilog;
using ObmeDor.CalculationTemplates;
using ObmeDor.CalculationTemplates.Metadata;
using ObmeDor.CalculationTemplates.Metadata.Settings;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template;
using ObmeDor.SqlParser;
using ObmeDor.SqlParser.SyntaxTree;
using ObmeDor.SqlParser.SyntaxTree.ColumnNameNodes;
using ObmeDor.SqlParser.SyntaxTree.ExpressionNodes;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation
{
	/// <summary>
	/// Registered once and shared, so it must hold no per-call state; the fields are assigned only
	/// in the constructor.
	/// </summary>
	[SingleInstance(As = new[] {typeof(ICalculationCostEvaluator)})]
	public class CalculationCostEvaluator : ICalculationCostEvaluator
	{
		private readonly ICalculationTemplates calculationTemplates;

		// We cannot use the update statement parser here, because expanding expressions
		// is not at all what we're at all interested in right here.
		private readonly NoUnparsedPipelinesSqlStatementsParser parser;

		private readonly ILogger logger;

		// Matched as plain case-insensitive substrings, so "summary" or "ordered" in unbracketed
		// text also counts as expensive. "()" only catches calls with no arguments.
		private static readonly string[] SuspiciousExpressionComponents =
		{
			// A select node in an expression is bound to be expensive
			"select",

			// Join statements and explicit window functions are also suspicious
			"join", "partition", "over", "group", "order", "exists",

			// All sorts of aggregations can also make it suspect
			"count", "sum", "avg", "min", "max",

			// Function invocations could also be a sign of a suspicious expression
			"()"
		};

		// Matches one bracketed identifier, treating a doubled "]]" as an escaped bracket, e.g.
		// "[a]]b]" is a single match.
		private static readonly Regex MatchBracketedIdentifiers =
			new Regex(@"\[(?:[^\]]|\]\])*\]", RegexOptions.Compiled);

		public CalculationCostEvaluator(ICalculationTemplates calculationTemplates,
			NoUnparsedPipelinesSqlStatementsParser parser, ILogger logger)
		{
			this.calculationTemplates = calculationTemplates;
			this.parser = parser;
			this.logger = logger;
		}

		// Returns null when the SQL expression cannot be parsed, so callers must handle an unknown
		// cost. The second kind of settings is never expensive.
		public bool? IsHeuristicallyExpensive(ICalculationSettings calculationSettings,
			CalculationCostCriteria costCriteria)
		{
			return calculationSettings.Match(
				sqlExpression => IsExpensiveSqlExpression(sqlExpression.Expression),
				_ => false,
				template =>
				{
					var metadata = calculationTemplates.GetMetadata(template.TemplateId);
					// Unknown template ids count as cheap rather than failing.
					if (metadata == null) return false;
					// The criteria flags are checked first, so setting scans run only when neither
					// flag applies.
					return MetadataImpliesExpensive(metadata, costCriteria) ||
					       metadata.Settings.Any(s => IsExpensiveCalculationTemplate(s, template));
				}
			);
		}

		private static bool MetadataImpliesExpensive(CalculationTemplateMetadataModel metadata,
			CalculationCostCriteria costCriteria)
		{
			return costCriteria.TreatIntensiveAsExpensive && metadata.Intensive ||
			       costCriteria.TreatAnalyticalAsExpensive && metadata.Analytical;
		}

		// Recurses into array settings, passing each group's id so nested item settings are read
		// from that group.
		private static bool IsExpensiveCalculationTemplate(
			ICalculationTemplateSettingMetadata templateMetadata,
			CalculationTemplateSettings template,
			Guid? groupId = default)
		{
			return templateMetadata.Match(
				expression => IsExpensiveExpression(expression, template, groupId),
				_ => false,
				_ => false,
				_ => false,
				array =>
				{
					var arraySetting = template.GetSetting<CalculationTemplateArraySetting>(array.Key, groupId);
					// An array with no groups or no item settings is not expensive.
					return array.ItemSettings.Any(item =>
						arraySetting.Groups.Any(g => IsExpensiveCalculationTemplate(item, template, g.Id)));
				}
			);
		}

		private bool? IsExpensiveSqlExpression(string expression)
		{
			var (parsedExpression, parseErrors) = parser.ParseExpressionWithMessages(expression);
			if (parsedExpression == null)
			{
				// An unparsed expression with errors is logged and reported as unknown. Without
				// errors it is treated as empty.
				if (parseErrors.Any())
				{
					logger.ForContext("Expression", expression).Verbose("Could not parse expression");
					return null;
				}

				// Empty expression => Not expensive
				return false;
			}

			return IsExpensiveExpression(parsedExpression);
		}

		private static bool IsExpensiveExpression(IExpressionNode expressionNode)
		{
			// Only some node kinds recurse into their child expressions; the rest are decided
			// without looking inside.
			return expressionNode.Match(
				_ => false,
				_ => false,
				// There can be no group by or sub-select.
				_ => true, _ => true, _ => true,
				// There can still be a group by within the NEXT VALUE FOR columns
				n => n.Expressions.Any(IsExpensiveExpression),
				_ => true,
				el => el.Expressions.Any(IsExpensiveExpression),
				_ => false);
		}

		private static bool IsExpensiveExpression(IExpressionCalculationTemplateSettingMetadata expression,
			CalculationTemplateSettings template, Guid? groupId)
		{
			// We now replace all occurrences of bracketed strings such as [dbo].[Marketing_ INITIAL] in the expression with a token to prevent
			// false positives due to words like COUNT being in SQL column names. This replacement should be sufficient if we assume the words that
			// in isolation are named to be suspicious: select, join, partition, over, group, order, exists, count, sum, avg, min, max, as well as 
			// invocations of functions.
			var sanitizedExpression = template.GetSetting<CalculationTemplateExpressionSetting>(expression.Key, groupId)
				.Expression.Replace(MatchBracketedIdentifiers, "TOKEN");

			// No way to SIMD this, unfortunately
			return SuspiciousExpressionComponents.Any(c => sanitizedExpression.Contains(c, StringComparison.OrdinalIgnoreCase));
		}
	}
}
