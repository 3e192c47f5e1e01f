namespace ObmeDor.SqlParser.SyntaxTree;

/// <summary>
/// Column references are expression nodes, so they can appear wherever an expression is accepted.
/// </summary>
public interface IColumnNameNode : IExpressionNode
{
    /// <summary>
    /// column name, possibly multiple ids
    /// </summary>
    public string Name { get; }

}
