/*
 * Warehouse variant of the SQL table reference rule. It sets its own code and makes a reference to
 * a warehouse table the condition for the warning, while the base does all the work.
 */
using ObmeDor.Core.Relational.Query;
using ObmeDor.SqlParser;

namespace ObmeDor.Core.DomainModel.Validation.Transform;

internal class SqlStatementDoesNotReferenceWarehouseTableValidationRule : SqlStatementDoesNotReferencePelvazoTableValidationRule
{
	public SqlStatementDoesNotReferenceWarehouseTableValidationRule(
		IValidationContext validationContext,
		ITokenizedSqlStatement statement,
		IModelConnectionProvider modelConnectionProvider,
		NoUnparsedPipelinesSqlStatementsParser noUnparsedPipelinesSqlStatementsParser)
		: base(validationContext, statement, modelConnectionProvider, noUnparsedPipelinesSqlStatementsParser) { }

	public override Enum Code => ValidationCode.SqlStatementReferencesWarehouseTable;

	protected override PelvazoTableType TableType => PelvazoTableType.Warehouse;
}
