/*
 * Reads a schema-qualified table name from exactly two identifier children, the schema first and
 * the table second.
 */
using System.Linq;
using Irony.Ast;
using Irony.Parsing;

namespace ObmeDor.SqlParser.SyntaxTree.TableNodes
{
    public class QualifiedTableNameNode : SyntaxTreeNode, ITableNode
    {
        protected override void ReadChildren (ParseTreeNode treeNode)
        {
            Schema = ((IdentifierNode)treeNode.ChildNodes.First ().AstNode).Value;
            // Single throws when more than two children are present.
            Table = ((IdentifierNode)treeNode.ChildNodes.Skip (1).Single ().AstNode).Value;
        }

        public string Schema {
            get;
            protected set;
        }

        public string Table {
            get;
            protected set;
        }
    }
}
