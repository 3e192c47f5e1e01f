/*
 * Flags table references in a calculation expression whose resolved table type equals TableType;
 * each subclass supplies that type and its Code. Validate parses the expression and collects the
 * tables it reads from. It resolves each table against the model server's warehouse and the
 * model's pipelines, then keeps the matches in _warehouseReferences. MessageArguments lists those
 * matches one per line with their locations. Without a model server the result is null, and an
 * expression that fails to parse counts as a pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using Irony;
using ObmeDor.SqlGraph;
using ObmeDor.SqlParser;
using ObmeDor.SqlParser.SyntaxTree;
using ObmeDor.SqlParser.Visitors;
using Pelvazo.Primitives;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Transform.Rules;

internal abstract class CalculationDoesNotReferencePelvazoTableValidationRule : IValidationRule
{
	private readonly IHydratedSqlExpressionCalculationSettings _calculationSettings;

	private readonly IModelConnectionProvider _modelConnectionProvider;

	private readonly NoUnparsedPipelinesSqlStatementsParser _noUnparsedPipelinesSqlStatementsParser;

	/// <summary>
	/// Assigned only by Validate after a successful parse, and read by MessageArguments.
	/// </summary>
	private IReadOnlyList<ImplicitPelvazoTableReference> _warehouseReferences;

	public abstract Enum Code { get; }

	public IValidationContext ValidationContext { get; }

	public Severity Severity => Severity.Warning;

	protected abstract PelvazoTableType TableType { get; }

	public IStringFormatArguments MessageArguments => new StringFormatArguments(_warehouseReferences.Select(TableReferenceText).Join(Environment.NewLine));

	protected CalculationDoesNotReferencePelvazoTableValidationRule(IValidationContext validationContext, IHydratedSqlExpressionCalculationSettings calculationSettings, IModelConnectionProvider modelConnectionProvider, NoUnparsedPipelinesSqlStatementsParser noUnparsedPipelinesSqlStatementsParser)
	{
		_calculationSettings = calculationSettings;
		_modelConnectionProvider = modelConnectionProvider;
		_noUnparsedPipelinesSqlStatementsParser = noUnparsedPipelinesSqlStatementsParser;
		ValidationContext = validationContext;
	}

	private static string TableReferenceText(ImplicitPelvazoTableReference pelvazoTableReference)
	{
		return SqlErrorLocationFormatter.Format(pelvazoTableReference.Location, pelvazoTableReference.TableName);
	}

	public bool? Validate()
	{
		// Without a model server no table can be resolved, so the rule gives no verdict rather
		// than a pass or a fail.
		if (_modelConnectionProvider.ModelServer == null)
		{
			return null;
		}
		IExpressionNode expression = _noUnparsedPipelinesSqlStatementsParser.ParseExpression(_calculationSettings.Expression);
		// This rule does not report parse failures, so an expression that cannot be parsed returns
		// true here.
		if (expression == null)
		{
			return true;
		}
		IReadOnlyList<ITableNode> tableReferences = new SelectSourceTableReferencesProvider().GetTableReferences(expression);
		INamedTableIdResolver tableIdResolver = _modelConnectionProvider.ModelServer.Warehouse.CreateTableIdResolver(ValidationContext.Model);
		ImplicitPelvazoTableReferenceFactory pelvazoTableReferenceFactory = new ImplicitPelvazoTableReferenceFactory(tableIdResolver, ValidationContext.Model.AllPipelines);
		// NotNull drops references for which the factory returned null, and the filter keeps only
		// this subclass's TableType. For example, three referenced tables where one resolves to
		// Warehouse, one does not resolve and one has another type leave a single entry, so a
		// warehouse rule returns false.
		_warehouseReferences = tableReferences.Select((ITableNode r) => pelvazoTableReferenceFactory.CreateReference(r)).NotNull().Where((ImplicitPelvazoTableReference r) => r.TableType == TableType)
			.ToList();
		return _warehouseReferences.None();
	}
}
