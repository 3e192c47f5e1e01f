/*
 * Settings for a SQL statement: the statement, its output schema, status and validation message,
 * and per-column options, which start as an empty list.
 */
namespace ObmeDor.SerializationModel
{
	public class SSqlStatementSettings
	{
		public IList<SColumnUpdateOptionsMapping> ColumnOptions { get; set; } = new List<SColumnUpdateOptionsMapping>();
		public SSqlExpression SqlStatement { get; set; }
		public SPipelineTableSchema OutputSchema { get; set; }
		public SSqlExpressionStatus ExpressionStatus { get; set; }
		public string ValidationMessage { get; set; }
	}
}
