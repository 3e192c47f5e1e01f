using System.Diagnostics.CodeAnalysis;
using Irony.Parsing;
using ObmeDor.SqlParser.SyntaxTree;

namespace ObmeDor.SqlParser.Grammar;

/// <summary>
/// Extended <see cref="IdentifierTerminal"/>, to support names with quotes in braces.
/// </summary>
public class SqlIdentifier : NamedNonTerminalBase
{
    private readonly GrammarPartsFactory _grammarPartsFactory;
    private IdentifierTerminal _id;

    public SqlIdentifier(GrammarPartsFactory grammarPartsFactory) : base("sqlIdentifier")
    {
        _grammarPartsFactory = grammarPartsFactory;
        SetupInnerIdentifier();
        // Forces an AST node, so every match becomes an IdentifierNode.
        SetFlag(TermFlags.NoAstNode, false);
        AstConfig.NodeType = typeof(IdentifierNode);

    }

    [MemberNotNull(nameof(_id))]
    private void SetupInnerIdentifier()
    {
        _id = new IdentifierTerminal("innerSqlIdentifier");
        //note: start-end pairs are tried in the order of registration by terminal!
        //order is important here, so that [...] is tried first and ".." last
        StringLiteral quotedSqlIdentifier = new StringLiteral("innerSqlIdentifier_qouted");
        quotedSqlIdentifier.AddStartEnd("[", "]", StringOptions.NoEscapes); //"[minmax]" (SQL)
        quotedSqlIdentifier.AddStartEnd("\"", StringOptions.NoEscapes); //"ident_ifier"
        // Bracketed and double-quoted names produce the same terminal as plain identifiers, so the
        // grammar treats [x], "x" and x alike.
        quotedSqlIdentifier.SetOutputTerminal(_grammarPartsFactory.TargetGrammar, _id);
        // Registered apart from the grammar rules, since StatementDefinition never refers to it
        // directly.
        _grammarPartsFactory.RegisterNonGrammarTerminal(quotedSqlIdentifier);
    }

    protected override BnfExpression StatementDefinition()
    {
        return _grammarPartsFactory.TypeName | _id; // embedded BNF: sqlIdentifier -> (sql-type | id)
    }
}
