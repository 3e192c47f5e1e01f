/*
 * Staging variant of the SQL table reference rule. The base does the parsing and matching; this
 * class only sets the code and makes staging the table type that draws the warning.
 */
using ObmeDor.Core.Relational.Query;
using ObmeDor.SqlParser;

namespace ObmeDor.Core.DomainModel.Validation.Transform;

internal class SqlStatementDoesNotReferenceStagingTableValidationRule : SqlStatementDoesNotReferencePelvazoTableValidationRule
{
	public SqlStatementDoesNotReferenceStagingTableValidationRule(
		IValidationContext validationContext,
		ITokenizedSqlStatement statement,
		IModelConnectionProvider modelConnectionProvider,
		NoUnparsedPipelinesSqlStatementsParser noUnparsedPipelinesSqlStatementsParser)
		: base(validationContext, statement, modelConnectionProvider, noUnparsedPipelinesSqlStatementsParser) { }

	public override Enum Code => ValidationCode.SqlStatementReferencesStagingTable;

	protected override PelvazoTableType TableType => PelvazoTableType.Staging;
}
