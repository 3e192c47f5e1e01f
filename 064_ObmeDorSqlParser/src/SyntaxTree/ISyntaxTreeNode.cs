using Irony.Ast;
using Irony.Parsing;

namespace ObmeDor.SqlParser.SyntaxTree;

/// <summary>
/// Every syntax tree node carries its place in the source text.
/// </summary>
public interface ISyntaxTreeNode : IAstNodeInit
{
    /// <summary>
    /// Location of the node in the source text.
    /// </summary>
    public SourceLocation Location { get; }
}
