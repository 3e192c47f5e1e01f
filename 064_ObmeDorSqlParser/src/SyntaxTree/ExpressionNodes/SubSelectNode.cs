/*
 * AST node for a nested SELECT used as an expression; it expects exactly one child, a SelectNode.
 */
using System.Linq;
using Irony.Parsing;

namespace ObmeDor.SqlParser.SyntaxTree.ExpressionNodes
{
	public class SubSelectNode : SyntaxTreeNode, IExpressionNode
	{
		public SelectNode Select { get; private set; }

		protected override void ReadChildren(ParseTreeNode treeNode)
		{
			Select = (SelectNode)treeNode.ChildNodes.Single().AstNode;
		}
	}
}
