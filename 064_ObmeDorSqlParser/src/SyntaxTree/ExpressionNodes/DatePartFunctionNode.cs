/*
 * Reads a function's arguments from the nested expression list in the second child and drops the
 * first one.
 */
using System.Linq;
using Irony.Ast;
using Irony.Parsing;

namespace ObmeDor.SqlParser.SyntaxTree.ExpressionNodes
{
    public class DatePartFunctionNode : FunctionNode
    {
        protected override void ReadChildren (ParseTreeNode treeNode)
        {
            // Single requires exactly two children. Skip(1) drops the list's leading expression,
            // so a list of three expressions yields two arguments.
            Expressions = ((ExpressionListNode)treeNode.ChildNodes.Skip (1).Single ().AstNode).Expressions.Skip (1).ToList ();
        }
    }
}
