/*
 * AST node collecting the expressions of a list; it starts empty, and ReadChildren keeps, in
 * order, only children whose AST node is an IExpressionNode.
 */
using System.Collections.Generic;
using System.Linq;
using Irony.Parsing;

namespace ObmeDor.SqlParser.SyntaxTree.ExpressionNodes
{
	public class ExpressionListNode : SyntaxTreeNode, IExpressionNode
	{
		public IReadOnlyList<IExpressionNode> Expressions { get; protected set; } = new List<IExpressionNode>();

		protected override void ReadChildren(ParseTreeNode treeNode)
		{
			Expressions = treeNode.ChildNodes.Select(n => n.AstNode).OfType<IExpressionNode>().ToList();
		}
	}
}
