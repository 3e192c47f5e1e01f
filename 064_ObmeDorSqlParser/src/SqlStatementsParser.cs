/*
 * Parses SQL text with languages that derived classes supply: whole statements from the statement
 * grammar's default root, expressions from the expression grammar's Expression nonterminal. Every
 * call creates a new Irony Parser.
 */
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using Irony.Parsing;
using Irony;
using ObmeDor.SqlParser.Grammar;
using ObmeDor.SqlParser.SyntaxTree;

namespace ObmeDor.SqlParser
{
	public abstract class SqlStatementsParser : ISqlStatementsParser
	{
		protected abstract LanguageData StatementLanguage { get; }
		protected abstract LanguageData ExpressionLanguage { get; }

		/// <summary>
		/// Returns null when parsing yields no root or the root's AST node is not a StatementNode;
		/// parser messages are discarded.
		/// </summary>
		public StatementNode? ParseStatement(string sqlStatement) => new Parser(StatementLanguage)
			.Parse(sqlStatement).Root?.AstNode as StatementNode;

		public IExpressionNode? ParseExpression(string sqlStatement) => ParseExpressionWithMessages(sqlStatement).expressionNode;

		public (IExpressionNode? expressionNode, LogMessageList messages) ParseExpressionWithMessages(string sqlStatement)
		{
			var expressionResult = new Parser(ExpressionLanguage, ((MsSqlGrammar)ExpressionLanguage.Grammar).Expression)
				.Parse(sqlStatement);
			// Null on a failed parse or a non-expression root; the messages are returned either
			// way so callers can report why.
			var expressionNode = expressionResult.Root?.AstNode as IExpressionNode;
			return (expressionNode, expressionResult.ParserMessages);
		}
	}
}
