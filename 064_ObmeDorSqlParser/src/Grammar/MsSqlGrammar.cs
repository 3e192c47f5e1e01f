/*
 * Builds an Irony grammar for a SQL statement: a possibly empty comma-separated list of WITH
 * clauses, then a query, then an optional semicolon. A query is a SELECT or two queries joined by
 * a set operator. The constructor stores the pipeline-token flag and table names before
 * CreateRoot, which passes them to TableTermsProvider. From there one shared factory builds the
 * table, column, expression and select parts, and CreateRoot then links the expression back to the
 * select and defines each named part's rule. After the grammar data is built, every term without a
 * node type or creator is marked to produce no syntax tree node.
 */
using System;
using System.Collections.Generic;
using Irony.Parsing;
using ObmeDor.SqlParser.SyntaxTree;
using ObmeDor.SqlParser.SyntaxTree.ExpressionNodes;

namespace ObmeDor.SqlParser.Grammar
{
    public class MsSqlGrammar : Irony.Parsing.Grammar
    {
        private readonly bool _allowUnparsedPipelineTokens;
        private readonly IEnumerable<string> _pelvazoTableNames;

        public MsSqlGrammar(bool allowUnparsedPipelineTokens, params string[] pelvazoTableNames)
            : base(false)
        {
            // Both fields must be set before CreateRoot runs, since it reads them to build the
            // table terms; with no names passed, the params array is empty rather than null.
            _allowUnparsedPipelineTokens = allowUnparsedPipelineTokens;
            _pelvazoTableNames = pelvazoTableNames;
            // The parser reads Root as a field, so the rule graph is built here.
            Root = CreateRoot();
        }

        private NonTerminal CreateRoot()
        {
            var grammarPartsFactory = new GrammarPartsFactory(this);

            KeyTerm unionTerm = grammarPartsFactory.GetPunctuationTerm("UNION");
            KeyTerm allTerm = grammarPartsFactory.GetPunctuationTerm("ALL");
            KeyTerm exceptTerm = grammarPartsFactory.GetPunctuationTerm("EXCEPT");
            KeyTerm intersectTerm = grammarPartsFactory.GetPunctuationTerm("INTERSECT");
            KeyTerm withTerm = grammarPartsFactory.GetPunctuationTerm("WITH");
            KeyTerm asTerm = grammarPartsFactory.GetPunctuationTerm("AS");

            // Block and line comments are registered as non-grammar terminals, so the scanner
            // skips them wherever they appear between tokens.
            var blockComment = new CommentTerminal("comment", "/*", "*/");

            grammarPartsFactory.RegisterNonGrammarTerminal(blockComment);
            grammarPartsFactory.RegisterNonGrammarTerminal(new CommentTerminal("line_comment", "--", "\n", "\r\n"));

            var rootNonTerminal = grammarPartsFactory.CreateNonTerminal<StatementNode>("statement");
            NonTerminal queryStatement = grammarPartsFactory.CreateTransientNonTerminal("queryStatement");

            var tableTermsProvider = new TableTermsProvider(grammarPartsFactory, _allowUnparsedPipelineTokens, _pelvazoTableNames);
            var tableName = new TableName(tableTermsProvider);
            var columnName = new ColumnName(grammarPartsFactory, tableTermsProvider);
            var expressionStatement = new ExpressionStatement(grammarPartsFactory, columnName);
            var selectStatement = new SelectStatement(grammarPartsFactory, tableName, columnName, expressionStatement, queryStatement);

            // The select takes the expression part and the expression needs the select, so this
            // back reference closes the cycle once both exist, letting a SELECT appear inside an
            // expression.
            expressionStatement.SetSelectReference(selectStatement);

            // Wrapping the select in its own node type makes a subquery inside an expression
            // become a SubSelectNode.
            var subSelectNode = grammarPartsFactory.CreateNonTerminal<SubSelectNode>("selectForExpression");
            subSelectNode.Rule = selectStatement;

            Expression = grammarPartsFactory.CreateTransientNonTerminal("expressionOrSelect");
            Expression.Rule = expressionStatement.ExpressionOrColumnName | subSelectNode;

            // Adding Expression to SnippetRoots lets the parser read an expression on its own, not
            // only a whole statement.
            SnippetRoots.Add(Expression);

            var withStatement = grammarPartsFactory.CreateNonTerminal<WithNode>("withStatement");
            var withColumnsNode = grammarPartsFactory.CreateNonTerminal<WithColumnsNode>("withStatement");
            withColumnsNode.Rule = grammarPartsFactory.DefinePlusRule(withColumnsNode, grammarPartsFactory.Comma, columnName);

            // For example, WITH t (a, b) AS (SELECT ...) names the inner query t and lists its
            // columns a and b.
            withStatement.Rule = withTerm + grammarPartsFactory.Identifier + grammarPartsFactory.OpenParen + withColumnsNode + grammarPartsFactory.CloseParen + asTerm + grammarPartsFactory.OpenParen + queryStatement + grammarPartsFactory.CloseParen;

            var withStatementsList = grammarPartsFactory.CreateNonTerminal<WithNodeList>("withStatementList");
            // A star rule also matches zero clauses, so statements without any WITH still parse.
            withStatementsList.Rule = grammarPartsFactory.DefineStarRule(withStatementsList, grammarPartsFactory.Comma, withStatement);

            var unionStatement = grammarPartsFactory.CreateNonTerminal<UnionNode>("unionStatement");

            var unionOperator = grammarPartsFactory.CreateIgnoredNonTerminal("unionOperator");
            // The Empty alternative makes ALL optional, so UNION, UNION ALL, EXCEPT and INTERSECT
            // are all accepted.
            unionOperator.Rule = unionTerm + (Empty | allTerm) | exceptTerm | intersectTerm;

            // Each side is itself a queryStatement, so set operations nest, as in A UNION B EXCEPT
            // C.
            unionStatement.Rule = queryStatement + unionOperator + queryStatement;

            queryStatement.Rule = selectStatement | unionStatement;

            rootNonTerminal.Rule = withStatementsList + queryStatement + (Empty | grammarPartsFactory.GetPunctuationTerm(";"));

            // The named parts define their rules only now that all of them exist.
            NamedNonTerminalBase[] namedParts = [grammarPartsFactory.TypeName, grammarPartsFactory.Identifier, tableName, columnName, expressionStatement, selectStatement];
            foreach (var namedPart in namedParts)
            {
                namedPart.DefineRule();
            }

            return rootNonTerminal;
        }
        public NonTerminal Expression { get; private set; }

        /// <summary>
        /// Only the terms given a node type (or creator) make syntax tree nodes; the parser otherwise
        /// asks for a node of every term, so the others are marked to make none.
        /// </summary>
        public override void OnGrammarDataConstructed(LanguageData language)
        {
            base.OnGrammarDataConstructed(language);
            foreach (var term in language.GrammarData.Terminals.Cast<BnfTerm>().Concat(language.GrammarData.NonTerminals))
            {
                if (term.AstConfig.NodeType == null && term.AstConfig.NodeCreator == null)
                {
                    term.SetFlag(TermFlags.NoAstNode);
                }
            }
        }
    }
}
