using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using Irony.Ast;
using Irony.Parsing;
using Irony;
using ObmeDor.SqlParser.Grammar;
using ObmeDor.SqlParser.SyntaxTree;

namespace ObmeDor.SqlParser;

/// <summary>
/// Parser.
/// </summary>
public interface ISqlStatementsParser
{
    /// <summary>
    ///     Gets AST-Tree of parsed sql-statement.
    /// </summary>
    /// <param name="sqlStatement">statement to parse.</param>
    /// <returns>returns resulting AST-Tree, or null if there was a parsing error.</returns>
    public StatementNode? ParseStatement(string sqlStatement);

    /// <summary>
    ///     Gets AST-Tree of parsed expression from string.
    /// </summary>
    /// <param name="sqlStatement">statement to parse.</param>
    /// <returns>returns resulting AST-Tree, or null if there was a parsing error.</returns>
    public IExpressionNode? ParseExpression(string sqlStatement);

}
