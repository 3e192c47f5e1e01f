/*
 * AST node for an unqualified column; ReadChildren requires exactly one child, an identifier, and
 * Name and NameToken read from it.
 */
using System.Linq;
using Irony.Parsing;
using ObmeDor.SqlParser.SyntaxTree.TableNodes;

namespace ObmeDor.SqlParser.SyntaxTree.ColumnNameNodes
{
	public class SimpleColumnNameNode : SyntaxTreeNode, IColumnNameNode
	{
		private IdentifierNode _identifier;

		public string Name => _identifier.Value;

		public Token NameToken => _identifier.Token;

		protected override void ReadChildren(ParseTreeNode treeNode)
		{
			_identifier = (IdentifierNode)treeNode.ChildNodes.Single().AstNode;
		}
	}
}
