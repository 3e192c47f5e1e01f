/*
 * AST node for a table-qualified column, holding the table's node and the column identifier.
 */
using System.Diagnostics;
using System.Linq;
using Irony.Parsing;
using ObmeDor.SqlParser.SyntaxTree.TableNodes;

namespace ObmeDor.SqlParser.SyntaxTree.ColumnNameNodes
{
	[DebuggerDisplay("Column: {Name}")]
	public class QualifiedColumnNameNode : SyntaxTreeNode, IColumnNameNode
	{
		private IdentifierNode _columnName;

		public ITableNode Table { get; private set; }

		public string Name => _columnName.Value;

		public Token NameToken => _columnName.Token;

		protected override void ReadChildren(ParseTreeNode treeNode)
		{
			Table = (ITableNode)treeNode.ChildNodes.First().AstNode;
			// Single() throws unless exactly one child follows the table node, and that child must
			// be the identifier.
			_columnName = (IdentifierNode)treeNode.ChildNodes.Skip(1).Single().AstNode;
		}
	}
}
