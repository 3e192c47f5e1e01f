/*
 * Checks that a calculation expression names only tables and columns that are available to it and
 * contains no aggregates. Validate parses the expression and builds table-name and column
 * providers from the calculation's dependencies and the pre-transform schema. It then runs an
 * ExpressionValidator over the parsed tree and stores the messages, which MessageArguments formats
 * one per line with their locations. The result is null when any dependency is invalid or the
 * expression does not parse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.Relational;
using ObmeDor.SqlParser;
using ObmeDor.SqlParser.SyntaxTree;
using ObmeDor.SqlParser.Visitors;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Rules;

internal class CalculationSyntaxCorrectValidationRule : IValidationRule
{
	private readonly NoUnparsedPipelinesSqlStatementsParser _noUnparsedPipelinesSqlStatementsParser;

	private readonly IHydratedSqlExpressionCalculationSettings _calculationSettings;

	private readonly IPipelineTableSchema _preTransformSchema;

	private IReadOnlyList<IValidationMessage> _validationMessages;

	public Enum Code => ValidationCode.CalculationParseError;

	public IValidationContext ValidationContext { get; }

	public Severity Severity => Severity.Warning;

	public IStringFormatArguments MessageArguments => new StringFormatArguments(_validationMessages.Select(ValidationMessageText).Join(Environment.NewLine));

	public CalculationSyntaxCorrectValidationRule(IValidationContext validationContext, NoUnparsedPipelinesSqlStatementsParser noUnparsedPipelinesSqlStatementsParser, IHydratedSqlExpressionCalculationSettings calculationSettings, IPipelineTableSchema preTransformSchema)
	{
		_noUnparsedPipelinesSqlStatementsParser = noUnparsedPipelinesSqlStatementsParser;
		_calculationSettings = calculationSettings;
		_preTransformSchema = preTransformSchema;
		ValidationContext = validationContext;
	}

	private static string ValidationMessageText(IValidationMessage validationMessage)
	{
		return SqlErrorLocationFormatter.Format(validationMessage.Location, validationMessage.Message);
	}

	public bool? Validate()
	{
		// Table and column lookups are built from the dependencies, so if any one of them is
		// invalid the rule gives no verdict.
		if (_calculationSettings.Dependencies.Any((IPipelineReference d) => !d.IsValid))
		{
			return null;
		}
		IExpressionNode expressionNode = _noUnparsedPipelinesSqlStatementsParser.ParseExpression(_calculationSettings.Expression);
		if (expressionNode == null)
		{
			// A parse failure also yields no verdict, because there is no tree to check.
			return null;
		}
		IReadOnlyList<IPipelineReference> dependencies = _calculationSettings.Dependencies;
		TableNameProvider selectSourceTableNameProvider = new TableNameProvider(dependencies);
		TableColumnsProvider selectSourceTableColumnsProvider = new TableColumnsProvider(dependencies, _preTransformSchema, selectSourceTableNameProvider);
		ExpressionValidator expressionValidator = new ExpressionValidator(ColumnsAvailableForCalculation(), selectSourceTableNameProvider, selectSourceTableColumnsProvider);
		// Reports unresolved names and any aggregate function, using
		// Sql_Error_AggregateInCalculation as the text for aggregates.
		_validationMessages = expressionValidator.ValidateExpressionNoAggregates(expressionNode, ValidationCodeText.Sql_Error_AggregateInCalculation);
		return _validationMessages.Count == 0;
	}

	private IQueryColumns ColumnsAvailableForCalculation()
	{
		IReadOnlyList<IQueryColumn> columns =
		[
			.. from c in _preTransformSchema.Columns
			select new QueryColumn((string)c.Name.Database, "@IN")
		];
		return new QueryColumns(columns);
	}
}
