/*
 * Turns a SELECT parse node into its parts. It finds the selList, fromOpt, whereClauseOpt,
 * groupClauseOpt and orderClauseOpt children by term name and reads their AST nodes into Targets,
 * Source, WhereExpression, GroupExpression and OrderExpression. Each of the five terms must appear
 * exactly once, or Single throws.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Irony.Ast;
using Irony.Parsing;
using ObmeDor.SqlParser.SyntaxTree.SelectSourceNodes;

namespace ObmeDor.SqlParser.SyntaxTree
{
    [DebuggerDisplay("SELECT")]
    public class SelectNode : SyntaxTreeNode, IQueryNode
    {
        public SelectNode ()
        {
        }

        protected override void ReadChildren (ParseTreeNode treeNode)
        {
            var selListTreeNode = treeNode.ChildNodes.Single (n => n.Term.Name == "selList");
            // Children whose AST node is not a select target are skipped, not rejected.
            Targets = selListTreeNode.ChildNodes.Select (n => n.AstNode).OfType<ISelectTargetNode> ().ToList ();

            var fromOptTreeNode = treeNode.ChildNodes.Single (n => n.Term.Name == "fromOpt");
            // An absent FROM clause becomes an EmptyNode rather than null. SingleOrDefault throws
            // if more than one source is found.
            Source = fromOptTreeNode.ChildNodes.Select (n => n.AstNode).OfType<ISelectSourceNode> ().SingleOrDefault () ?? new EmptyNode ();

            var whereClauseOptTreeNode = treeNode.ChildNodes.Single (n => n.Term.Name == "whereClauseOpt");
            // An absent WHERE clause likewise becomes an EmptyNode.
            WhereExpression = whereClauseOptTreeNode.ChildNodes.Select (n => n.AstNode).OfType<IExpressionNode> ().SingleOrDefault () ?? new EmptyNode ();

            // Unlike FROM and WHERE, these casts get no EmptyNode fallback. A non-expression AST
            // node throws InvalidCastException.
            GroupExpression = (IExpressionNode)treeNode.ChildNodes.Single (n => n.Term.Name == "groupClauseOpt").AstNode;
            OrderExpression = (IExpressionNode)treeNode.ChildNodes.Single (n => n.Term.Name == "orderClauseOpt").AstNode;
        }

        public IReadOnlyList<ISelectTargetNode> Targets
        {
            get;
            private set;
        }

        public ISelectSourceNode Source
        {
            get;
            private set;
        }

        public IExpressionNode WhereExpression
        {
            get;
            private set;
        }

        public IExpressionNode GroupExpression
        {
            get;
            private set;
        }

        public IExpressionNode OrderExpression
        {
            get;
            private set;
        }
    }
}
