using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using ObmeDor.GrammarParsing.Ast;
using ObmeDor.GrammarParsing.Parsing.Grammar;
using ObmeDor.GrammarParsing.Parsing.Parser;
using ObmeDor.GrammarParsing.Parsing.Scanner;
using ObmeDor.GrammarParsing.Parsing.Terminals;
using ObmeDor.GrammarParsing.Utilities;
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
