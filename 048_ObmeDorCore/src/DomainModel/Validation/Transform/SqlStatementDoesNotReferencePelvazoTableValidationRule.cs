/*
 * Base for warning rules that parse a tokenized SQL statement and collect the source tables its
 * selects read. It resolves those tables against the model server's warehouse and the model's
 * pipelines, and fails when any of them has the table type a subclass names. Validate stores the
 * matches. MessageArguments then lists each match with its location, one per line, so messages
 * depend on Validate having run first.
 */
using Pelvazo.Collections;
using ObmeDor.Core.Relational.Query;
using ObmeDor.SqlParser;
using ObmeDor.SqlParser.Visitors;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Transform;

internal abstract class SqlStatementDoesNotReferencePelvazoTableValidationRule : IValidationRule
{
	private readonly ITokenizedSqlStatement _sqlStatement;
	private readonly IModelConnectionProvider _modelConnectionProvider;
	private readonly NoUnparsedPipelinesSqlStatementsParser _noUnparsedPipelinesSqlStatementsParser;

	protected SqlStatementDoesNotReferencePelvazoTableValidationRule(
		IValidationContext validationContext,
		ITokenizedSqlStatement sqlStatement,
		IModelConnectionProvider modelConnectionProvider,
		NoUnparsedPipelinesSqlStatementsParser noUnparsedPipelinesSqlStatementsParser)
	{
		_sqlStatement = sqlStatement;
		_modelConnectionProvider = modelConnectionProvider;
		_noUnparsedPipelinesSqlStatementsParser = noUnparsedPipelinesSqlStatementsParser;
		ValidationContext = validationContext;
	}

	/// <summary>
	/// Set only when Validate gets past the model-server and parse checks; otherwise it stays null.
	/// </summary>
	IReadOnlyList<ImplicitPelvazoTableReference>? _warehouseReferences;

	public IValidationContext ValidationContext { get; }

	public Severity Severity => Severity.Warning;

	public IStringFormatArguments MessageArguments => new StringFormatArguments(
		_warehouseReferences!.Select(TableReferenceText).Join(Environment.NewLine));

	private static string TableReferenceText(ImplicitPelvazoTableReference pelvazoTableReference) =>
		SqlErrorLocationFormatter.Format(pelvazoTableReference.Location, pelvazoTableReference.TableName);

	public abstract Enum Code { get; }

	public bool? Validate()
	{
		if (_modelConnectionProvider.ModelServer == null)
		{
			return null;
		}

		var statementSyntaxTree = _noUnparsedPipelinesSqlStatementsParser.ParseStatement(_sqlStatement.Statement);
		if (statementSyntaxTree == null)
		{
			// A statement that does not parse returns true here, not null.
			return true;
		}

		var tableReferences = new SelectSourceTableReferencesProvider().GetReferences(statementSyntaxTree);
		var schemaMap = _modelConnectionProvider.ModelServer.Warehouse.CreateTableIdResolver(ValidationContext.Model);
		var referenceFactory = new ImplicitPelvazoTableReferenceFactory(schemaMap, ValidationContext.Model.AllPipelines);
		// References the factory cannot resolve come back as null. They are dropped before the
		// filter by table type.
		_warehouseReferences = tableReferences
			.Select(r => referenceFactory.CreateReference(r))
			.NotNull()
			.Where(r => r.TableType == TableType)
			.ToList();

		return _warehouseReferences.None();
	}

	protected abstract PelvazoTableType TableType { get; }
}
