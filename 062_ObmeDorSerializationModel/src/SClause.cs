/*
 * A leaf filter condition: an operator and expression applied to one column, optionally negated.
 */
namespace ObmeDor.SerializationModel
{
	public class SClause : SFilterNode
	{
		public SOperatorType Operator { get; set; }
		public SClauseExpression Expression { get; set; }
		public bool Negate { get; set; }
		public SColumnReference Column { get; set; }
	}
}
