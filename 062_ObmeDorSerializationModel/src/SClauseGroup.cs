/*
 * A filter node that joins its child nodes, clauses or nested groups, with one logical operator.
 */
namespace ObmeDor.SerializationModel
{
	public class SClauseGroup : SFilterNode
	{
		public SLogicalOperator LogicalOperator { get; set; }
		public IList<SFilterNode> Children { get; set; } = new List<SFilterNode>();
	}
}
