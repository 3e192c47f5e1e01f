/*
 * Checks a parsed SQL statement against the tables and columns it can reach, and supplies the
 * table-name and column lookups for the statement validator. The rule parses the statement and
 * builds a TableNameProvider and a TableColumnsProvider over the same pipeline tokens. It hands
 * both to StatementNodeValidator and keeps the validator's messages for MessageArguments. Pipeline
 * table nodes are looked up by index in the token list, so the nodes and the tokens must come from
 * the same statement.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational.Query;
using ObmeDor.SqlParser;
using ObmeDor.SqlParser.SyntaxTree;
using ObmeDor.SqlParser.SyntaxTree.TableNodes;
using ObmeDor.SqlParser.Visitors;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Transform;

internal class SqlStatementSyntaxCorrectValidationRule : IValidationRule
{
	private readonly ITokenizedSqlStatement _sqlStatement;
	private readonly NoUnparsedPipelinesSqlStatementsParser _noUnparsedPipelinesSqlStatementsParser;

	/// <summary>
	/// Filled only when Validate reaches the node validator. MessageArguments dereferences it, so
	/// read messages only after Validate has returned true or false.
	/// </summary>
	IReadOnlyList<IValidationMessage>? _validationMessages;

	public SqlStatementSyntaxCorrectValidationRule(
		IValidationContext validationContext,
		ITokenizedSqlStatement sqlStatement,
		NoUnparsedPipelinesSqlStatementsParser noUnparsedPipelinesSqlStatementsParser)
	{
		_sqlStatement = sqlStatement;
		_noUnparsedPipelinesSqlStatementsParser = noUnparsedPipelinesSqlStatementsParser;
		ValidationContext = validationContext;
	}

	public Enum Code => ValidationCode.SqlStatementParseError;

	public IValidationContext ValidationContext { get; }

	public Severity Severity => Severity.Warning;

	public IStringFormatArguments MessageArguments => new StringFormatArguments(_validationMessages!
		.Select(ValidationMessageText).Join(Environment.NewLine));

	private static string ValidationMessageText(IValidationMessage validationMessage) =>
		SqlErrorLocationFormatter.Format(validationMessage.Location, validationMessage.Message);

	public bool? Validate()
	{
		// Any invalid token ends the rule with null before parsing. The providers below resolve
		// tokens by index.
		if (_sqlStatement.Tokens.Any(t => !t.IsValid))
		{
			return null;
		}

		var statementSyntaxTree = _noUnparsedPipelinesSqlStatementsParser.ParseStatement(_sqlStatement.Statement);
		if (statementSyntaxTree == null)
		{
			// A statement that does not parse also gives null, so this rule only reports on parsed
			// trees.
			return null;
		}

		var tableNameProvider = new TableNameProvider(_sqlStatement.Tokens);
		// Without a step, @IN is checked against an empty schema and so has no known columns.
		var columnsProvider = new TableColumnsProvider(
			_sqlStatement.Tokens,
			ValidationContext.Step?.InputSchema ?? new PipelineTableSchema(),
			tableNameProvider);

		_validationMessages = new StatementNodeValidator(tableNameProvider, columnsProvider).Validate(statementSyntaxTree);

		// True only when the node validator returned no messages.
		return _validationMessages.Count == 0;
	}
}

internal class TableColumnsProvider : ITableColumnsProvider
{
	private readonly IReadOnlyList<IPipelineReference> _tokens;
	private readonly IPipelineTableSchema _inputSchema;
	private readonly ITableNameProvider _tableNameProvider;

	public TableColumnsProvider(
		IReadOnlyList<IPipelineReference> tokens,
		IPipelineTableSchema inputSchema,
		ITableNameProvider tableNameProvider)
	{
		_tokens = tokens;
		_inputSchema = inputSchema;
		_tableNameProvider = tableNameProvider;
	}

	public IQueryColumns GetTableColumns(ITableNode table)
	{
		return table.Match(
			identifier => GetColumns(identifier),
			qualifiedTableName => GetColumns(qualifiedTableName),
			inTable => GetColumns(inTable),
			pipelineTable => GetColumns(pipelineTable));
	}

	private IQueryColumns GetColumns(IdentifierNode identifierNode)
	{
		var tableName = _tableNameProvider.GetTableName(identifierNode);

		return new QueryColumns(Array.Empty<IQueryColumn>(), tableName);
	}

	private IQueryColumns GetColumns(QualifiedTableNameNode qualifiedTableNameNode)
	{
		var tableName = _tableNameProvider.GetTableName(qualifiedTableNameNode);

		return new QueryColumns(Array.Empty<IQueryColumn>(), tableName);
	}

	private IQueryColumns GetColumns(InTableNode inTableNode)
	{
		var tableName = _tableNameProvider.GetTableName(inTableNode);

		var columns = (from c in _inputSchema.Columns
				select new QueryColumn(c.Name.Database.Value, tableName))
			.ToList();

		return new QueryColumns(columns, tableName);
	}

	private IQueryColumns GetColumns(PipelineTableNode pipelineTableNode)
	{
		var tableName = _tableNameProvider.GetTableName(pipelineTableNode);

		// PipelineIndex points into the statement's token list, which is why the tokens must
		// belong to the parsed statement.
		var tableToken = _tokens[pipelineTableNode.PipelineIndex].Resolve();

		var columns = (from c in tableToken.Schema.Columns
				select new QueryColumn(c.Name.Database.Value, tableName))
			.ToList();

		return new QueryColumns(columns, tableName);
	}
}

internal class TableNameProvider : ITableNameProvider
{
	private readonly IReadOnlyList<IPipelineReference> _tokens;

	public TableNameProvider(IReadOnlyList<IPipelineReference> tokens) => _tokens = tokens;

	public string GetTableName(ITableNode table)
	{
		return table.Match(identifierNode => TableName(identifierNode), qualifiedTableNameNode =>
				TableName(qualifiedTableNameNode), inTableNode => TableName(inTableNode),
			pipelineTableNode => TableName(pipelineTableNode));
	}

	private static string TableName(IdentifierNode identifierNode) => identifierNode.Value;


	private static string TableName(QualifiedTableNameNode qualifiedTableNameNode) =>
		$"{qualifiedTableNameNode.Schema}.{qualifiedTableNameNode.Table}";


	private static string TableName(InTableNode inTableNode) => "@IN";

	private string TableName(PipelineTableNode pipelineTableNode)
	{
		var pipelineName = _tokens[pipelineTableNode.PipelineIndex].Resolve().DerivedPipelineName.Database;

		return pipelineName;
	}
}
