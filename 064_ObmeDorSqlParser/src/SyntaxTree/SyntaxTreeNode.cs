using System.Collections.Generic;
using System.Linq;
using Irony.Ast;
using Irony.Parsing;

namespace ObmeDor.SqlParser.SyntaxTree
{
    /// <summary>
    /// Base of the syntax tree nodes. The parser builds the children's nodes first, so a node reads
    /// them from its parse node's children when it is initialised.
    /// </summary>
    public class SyntaxTreeNode : ISyntaxTreeNode
    {
        public SourceLocation Location { get; private set; }

        public void Init(AstContext context, ParseTreeNode treeNode)
        {
            treeNode.AstNode = this;
            Location = treeNode.Span.Location;
            ReadChildren(treeNode);
        }

        /// <summary>
        /// Nodes that carry nothing of their own read nothing.
        /// </summary>
        protected virtual void ReadChildren(ParseTreeNode treeNode)
        {
        }
    }

    /// <summary>
    /// A value: a literal, column, operation, function call or sub-select.
    /// </summary>
    public interface IExpressionNode : ISyntaxTreeNode
    {
    }

    /// <summary>
    /// What a FROM clause names: a table, function, join, apply, pivot or derived table.
    /// </summary>
    public interface ISelectSourceNode : ISyntaxTreeNode
    {
    }

    /// <summary>
    /// An item of a select list.
    /// </summary>
    public interface ISelectTargetNode : ISyntaxTreeNode
    {
    }

    /// <summary>
    /// A query: a select or a union of queries.
    /// </summary>
    public interface IQueryNode : ISyntaxTreeNode
    {
    }

    /// <summary>
    /// A reference to a table: by name, schema and name, pipeline or the step's input.
    /// </summary>
    public interface ITableNode : ISyntaxTreeNode
    {
    }

    /// <summary>
    /// Stands for a part the statement leaves out, such as a missing FROM or WHERE clause.
    /// </summary>
    public class EmptyNode : SyntaxTreeNode, IExpressionNode, ISelectSourceNode
    {
    }

    /// <summary>
    /// A name, bare, bracketed or quoted; the quotes are not part of its value.
    /// </summary>
    public class IdentifierNode : SyntaxTreeNode, ITableNode
    {
        public string Value => Token.ValueString;

        public Token Token { get; private set; }

        protected override void ReadChildren(ParseTreeNode treeNode)
        {
            Token = treeNode.Token ?? treeNode.ChildNodes.Single().Token;
        }
    }

    /// <summary>
    /// A whole statement: its common table expressions, then its query.
    /// </summary>
    public class StatementNode : SyntaxTreeNode
    {
        public IReadOnlyList<WithNode> With { get; private set; } = new List<WithNode>();

        public IQueryNode Query { get; private set; }

        protected override void ReadChildren(ParseTreeNode treeNode)
        {
            With = treeNode.ChildNodes.Select(n => n.AstNode).OfType<WithNodeList>().Single().WithNodes;
            Query = treeNode.ChildNodes.Select(n => n.AstNode).OfType<IQueryNode>().Single();
        }
    }

    public class WithNodeList : SyntaxTreeNode
    {
        public IReadOnlyList<WithNode> WithNodes { get; private set; } = new List<WithNode>();

        protected override void ReadChildren(ParseTreeNode treeNode)
        {
            WithNodes = treeNode.ChildNodes.Select(n => n.AstNode).OfType<WithNode>().ToList();
        }
    }

    /// <summary>
    /// A common table expression: its name, its column list and its query.
    /// </summary>
    public class WithNode : SyntaxTreeNode
    {
        public string TableName { get; private set; }

        public WithColumnsNode Columns { get; private set; }

        public IQueryNode Query { get; private set; }

        protected override void ReadChildren(ParseTreeNode treeNode)
        {
            var children = treeNode.ChildNodes.Select(n => n.AstNode).ToList();
            TableName = children.OfType<IdentifierNode>().First().Value;
            Columns = children.OfType<WithColumnsNode>().Single();
            Query = children.OfType<IQueryNode>().Single();
        }
    }

    /// <summary>
    /// The column list of a common table expression.
    /// </summary>
    public class WithColumnsNode : SyntaxTreeNode
    {
        public IReadOnlyList<string> Names { get; private set; } = new List<string>();

        protected override void ReadChildren(ParseTreeNode treeNode)
        {
            Names = treeNode.ChildNodes.Select(n => n.AstNode).OfType<IColumnNameNode>().Select(c => c.Name).ToList();
        }
    }

    /// <summary>
    /// Two queries joined by UNION [ALL], EXCEPT or INTERSECT; the operator is not kept.
    /// </summary>
    public class UnionNode : SyntaxTreeNode, IQueryNode
    {
        public IQueryNode Left { get; private set; }

        public IQueryNode Right { get; private set; }

        protected override void ReadChildren(ParseTreeNode treeNode)
        {
            var queries = treeNode.ChildNodes.Select(n => n.AstNode).OfType<IQueryNode>().ToList();
            Left = queries[0];
            Right = queries[1];
        }
    }
}
