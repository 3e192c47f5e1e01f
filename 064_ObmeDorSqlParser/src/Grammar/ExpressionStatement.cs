/*
 * Builds the Irony grammar rules for SQL expressions. These cover literals, function calls, COUNT,
 * sub-selects, unary and binary operators, CASE, IS NULL, CAST/CONVERT, BETWEEN, IN and ranking
 * window functions. The constructor creates the non-terminals that other grammar parts reference,
 * and StatementDefinition later assigns their rules and registers operator precedence. The
 * sub-select and IN rules read the select statement stored by SetSelectReference while
 * StatementDefinition runs, so that reference has to be set first. TypeSpecification supplies the
 * type part of the CAST and CONVERT rules.
 */
using Irony.Parsing;
using ObmeDor.SqlParser.SyntaxTree;
using ObmeDor.SqlParser.SyntaxTree.ExpressionNodes;

namespace ObmeDor.SqlParser.Grammar
{
	/// <summary>
	/// A transient non-terminal named "expression" whose rule is the one StatementDefinition
	/// returns.
	/// </summary>
	public class ExpressionStatement : NamedNonTerminalBase
	{
		/// <summary>
		/// Source of every term, non-terminal and list rule built here, and of operator
		/// registration.
		/// </summary>
		private readonly GrammarPartsFactory _grammarPartsFactory;
		/// <summary>
		/// Column-name non-terminal offered beside a full expression wherever an operand is
		/// allowed.
		/// </summary>
		private readonly ColumnName _columnName;
		/// <summary>
		/// Select statement embedded in sub-select and IN rules; stays null until
		/// SetSelectReference is called.
		/// </summary>
		private SelectStatement _select;
		/// <summary>
		/// Public so other grammar parts can reuse the same ORDER BY list rule that ranking
		/// functions use.
		/// </summary>
		public NonTerminal OrderClause { get; }

		public ExpressionStatement(GrammarPartsFactory grammarPartsFactory, ColumnName columnName)
			: base("expression")
		{
			this._grammarPartsFactory = grammarPartsFactory;
			this._columnName = columnName;
			// Irony replaces a transient node in the tree by its one child, so an expression
			// leaves no node of its own.
			SetFlag(TermFlags.IsTransient);
			// Created here rather than in StatementDefinition so the object exists before any rule
			// refers to it; its rule is set later as "this | column name".
			ExpressionOrColumnName = _grammarPartsFactory.CreateTransientNonTerminal("expressionOrIdentifier");
			// Parse nodes for function calls are built by FunctionNodeFactory as FunctionNode
			// instances.
			FunctionCall = _grammarPartsFactory.CreateNonTerminal<FunctionNode>("funCall", new FunctionNodeFactory());
			OrderClause = _grammarPartsFactory.CreateTransientNonTerminal("orderClause");
		}

		/// <summary>
		/// Select and expression grammars contain each other, so the select is handed in after both
		/// objects exist rather than through the constructor.
		/// </summary>
		public void SetSelectReference(SelectStatement select)
		{
			_select = select;
		}

		protected override BnfExpression StatementDefinition()
		{
			// A second string form delimited by "#" on both sides, with no escape sequences,
			// beside the factory's usual string literal.
			var string_literal = new StringLiteral("string", "#", StringOptions.NoEscapes);
			var n = _grammarPartsFactory.GetPunctuationTerm("N");
			var is_ = _grammarPartsFactory.GetPunctuationTerm("IS");
			var null_ = _grammarPartsFactory.GetPunctuationTerm("NULL");
			var not = _grammarPartsFactory.GetPunctuationTerm("NOT");
			var case_ = _grammarPartsFactory.GetTerm("CASE");
			var when = _grammarPartsFactory.GetTerm("WHEN");
			var then = _grammarPartsFactory.GetTerm("THEN");
			var else_ = _grammarPartsFactory.GetPunctuationTerm("ELSE");
			var end = _grammarPartsFactory.GetTerm("END");
			var cast = _grammarPartsFactory.GetTerm("CAST");
			var as_ = _grammarPartsFactory.GetTerm("AS");
			var convert = _grammarPartsFactory.GetTerm("CONVERT");
			var count = _grammarPartsFactory.GetPunctuationTerm("COUNT");
			var count_big = _grammarPartsFactory.GetPunctuationTerm("COUNT_BIG");
			var distinct = _grammarPartsFactory.GetPunctuationTerm("DISTINCT");
			var star = _grammarPartsFactory.GetPunctuationTerm("*");
			var over = _grammarPartsFactory.GetPunctuationTerm("OVER");
			var order = _grammarPartsFactory.GetPunctuationTerm("ORDER");
			var by = _grammarPartsFactory.GetPunctuationTerm("BY");
			var partition = _grammarPartsFactory.GetPunctuationTerm("PARTITION");
			var asc = _grammarPartsFactory.GetPunctuationTerm("ASC");
			var desc = _grammarPartsFactory.GetPunctuationTerm("DESC");
			var ignore = _grammarPartsFactory.GetPunctuationTerm("IGNORE");
			var respect = _grammarPartsFactory.GetPunctuationTerm("RESPECT");
			var nulls = _grammarPartsFactory.GetPunctuationTerm("NULLS");
			// Inner list of alternatives; the returned rule wraps it in optional parentheses, and
			// this object is what operands recurse into.
			var expression = _grammarPartsFactory.CreateTransientNonTerminal("expression");
			var placeholderExprList = _grammarPartsFactory.CreateNonTerminal<ExpressionListNode>("exprList");
			var placeholderTerm = _grammarPartsFactory.CreateTransientNonTerminal("term");
			var placeholderNull = _grammarPartsFactory.CreateNonTerminal("nullStmt");
			var placeholderUnaryExpr = _grammarPartsFactory.CreateTransientNonTerminal("unExpr");
			var placeholderBinaryExpr = _grammarPartsFactory.CreateNonTerminal<ExpressionListNode>("binExpr");
			var placeholderCaseExpr = _grammarPartsFactory.CreateNonTerminal<ExpressionListNode>("caseExpr");
			var placeholderCaseExprImpl = _grammarPartsFactory.CreateTransientNonTerminal("caseExprOpt");
			var placeholderCaseElseOpt = _grammarPartsFactory.CreateTransientNonTerminal("elseOpt");
			var placeholderCaseList = _grammarPartsFactory.CreateNonTerminal<ExpressionListNode>("whenList");
			var placeholderCaseExprSpecification = _grammarPartsFactory.CreateNonTerminal<ExpressionListNode>("whenExpr");
			var placeholderIsNull = _grammarPartsFactory.CreateTransientNonTerminal("isNullExpr");
			var placeholderCastExpr = _grammarPartsFactory.CreateNonTerminal<ExpressionListNode>("castExpr");
			var placeholderConvertExpr = _grammarPartsFactory.CreateNonTerminal<ExpressionListNode>("convertExpr");
			var placeholderConvertImplOpt = _grammarPartsFactory.CreateNonTerminal("convertStyleOpt");
			var placeholderOptionalWxml = _grammarPartsFactory.CreateNonTerminal("xmlFunctionOpt");
			var placeholderBinaryOperator = _grammarPartsFactory.CreateNonTerminal("binOp");
			var placeholderBetweenExpr = _grammarPartsFactory.CreateNonTerminal<ExpressionListNode>("betweenExpr");
			var placeholderBetweenExprOperator = _grammarPartsFactory.CreateNonTerminal("betweenType");
			var placeholderRankingExpressionStatement = _grammarPartsFactory.CreateNonTerminal<ExpressionListNode>("rankingExpression");
			var placeholderRankingName = _grammarPartsFactory.CreateNonTerminal<RankingFunctionNode>("rankingName");
			var placeholderPartitionByOpt = _grammarPartsFactory.CreateTransientNonTerminal("partitionByOpt");
			var placeholderOrderList = _grammarPartsFactory.CreateNonTerminal<ExpressionListNode>("orderList");
			var placeholderOrderMember = _grammarPartsFactory.CreateTransientNonTerminal("orderMember");
			var subSelectStatement = _grammarPartsFactory.CreateNonTerminal<SubSelectNode>("subSelectStmt");
			var funName = _grammarPartsFactory.CreateNonTerminal<EmptyNode>("funName");
			var funArgs = _grammarPartsFactory.CreateTransientNonTerminal("funArgs");
			var placeholderCountExpression = _grammarPartsFactory.CreateNonTerminal<CountNode>("countExpression");
			var placeholderCountDefinition = _grammarPartsFactory.CreateTransientNonTerminal("countDefinition");
			var placeholderInExpression =
				_grammarPartsFactory.CreateNonTerminal<ExpressionListNode>("inStmt");
			var placeholderRespectNullsOption =
				_grammarPartsFactory.CreateTransientNonTerminal("respectNullsOpt");
			var placeholderIgoreNullsOption =
				_grammarPartsFactory.CreateTransientNonTerminal("ignoreNullsOpt");

			// Every compound alternative takes ExpressionOrColumnName operands, which lead back to
			// this whole statement, so nesting has no fixed depth.
			expression.Rule =
				placeholderUnaryExpr |
				placeholderBinaryExpr |
				placeholderCaseExpr |
				placeholderIsNull |
				placeholderCastExpr |
				placeholderConvertExpr |
				placeholderBetweenExpr |
				placeholderRankingExpressionStatement |
				placeholderInExpression |
				placeholderTerm;
			// Including "this" lets a parenthesized expression be an operand: in "(a + b) * c" the
			// left side matches the open-paren branch of the returned rule.
			ExpressionOrColumnName.Rule = this | _columnName;
			// One or more operands separated by commas, such as "1, x, f(y)".
			placeholderExprList.Rule = _grammarPartsFactory.DefinePlusRule(placeholderExprList, _grammarPartsFactory.Comma, ExpressionOrColumnName);
			// The "n + StringLiteral" branch accepts national strings like N'abc'.
			placeholderTerm.Rule =
				_grammarPartsFactory.StringLiteral |
				n + _grammarPartsFactory.StringLiteral |
				string_literal |
				_grammarPartsFactory.Number |
				_grammarPartsFactory.HexNumber |
				placeholderNull |
				FunctionCall |
				placeholderCountExpression |
				subSelectStatement;
			placeholderNull.Rule = null_;
			// A sub-select is a full select inside parentheses, usable anywhere a term is, for
			// example as an operand of "=".
			subSelectStatement.Rule = (_grammarPartsFactory.OpenParen + _select + _grammarPartsFactory.CloseParen);
			var plus = _grammarPartsFactory.GetTerm("+");
			var minus = _grammarPartsFactory.GetTerm("-");
			var tilde = _grammarPartsFactory.GetTerm("~");
			var multiply = _grammarPartsFactory.GetTerm("*");
			var divide = _grammarPartsFactory.GetTerm("/");
			var modulo = _grammarPartsFactory.GetTerm("%");
			var bitAnd = _grammarPartsFactory.GetTerm("&");
			var bitOr = _grammarPartsFactory.GetTerm("|");
			var bitXor = _grammarPartsFactory.GetTerm("^");
			var equal = _grammarPartsFactory.GetTerm("=");
			var greater = _grammarPartsFactory.GetTerm(">");
			var less = _grammarPartsFactory.GetTerm("<");
			var greaterOrEqual = _grammarPartsFactory.GetTerm(">=");
			var lessOrEqual = _grammarPartsFactory.GetTerm("<=");
			var notEqual = _grammarPartsFactory.GetTerm("<>");
			var notEqualAlt = _grammarPartsFactory.GetTerm("!=");
			var notLess = _grammarPartsFactory.GetTerm("!<");
			var notGreater = _grammarPartsFactory.GetTerm("!>");
			var and = _grammarPartsFactory.GetTerm("AND");
			var or = _grammarPartsFactory.GetTerm("OR");
			var like = _grammarPartsFactory.GetTerm("LIKE");
			// "not + like" gives NOT LIKE as one operator choice; "<>" and "!=" are both accepted
			// for inequality.
			var arithmeticBinaryOperators = plus |
			                                minus |
			                                multiply |
			                                divide |
			                                modulo |
			                                bitAnd |
			                                bitOr |
			                                bitXor |
			                                equal |
			                                greater |
			                                less |
			                                greaterOrEqual |
			                                lessOrEqual |
			                                notEqual |
			                                notEqualAlt |
			                                notLess |
			                                notGreater |
			                                and |
			                                or |
			                                like |
			                                (not + like);
			var between = _grammarPartsFactory.GetTerm("BETWEEN");
			// The term "value" is used only by the optional ".value(...)" suffix after CAST and
			// CONVERT.
			var value = _grammarPartsFactory.GetTerm("value");
			var rank = _grammarPartsFactory.GetTerm("RANK");
			var denseRank = _grammarPartsFactory.GetTerm("DENSE_RANK");
			var percentRank = _grammarPartsFactory.GetTerm("PERCENT_RANK");
			var cumeDist = _grammarPartsFactory.GetTerm("CUME_DIST");
			var ntile = _grammarPartsFactory.GetTerm("NTILE");
			var in_ = _grammarPartsFactory.GetTerm("IN");
			var rowNumber = _grammarPartsFactory.GetTerm("ROW_NUMBER");
			var firstValue = _grammarPartsFactory.GetTerm("FIRST_VALUE");
			var lastValue = _grammarPartsFactory.GetTerm("LAST_VALUE");
			// The reduce hint makes a prefix operator apply to the nearest operand first, so "-a +
			// b" reads as "(-a) + b" rather than "-(a + b)".
			// Groups of keywords and operators are ignored non-terminals: the parser counts an
			// unnamed group as a child node of its own, which a transient rule may not have beside
			// its one real child.
			var unaryOperator = _grammarPartsFactory.CreateIgnoredNonTerminal("unaryOperator");
			unaryOperator.Rule = not | plus | minus | tilde;
			var notOpt = _grammarPartsFactory.CreateIgnoredNonTerminal("notOpt");
			notOpt.Rule = not | _grammarPartsFactory.Empty;
			var sortOrderOpt = _grammarPartsFactory.CreateIgnoredNonTerminal("sortOrderOpt");
			sortOrderOpt.Rule = _grammarPartsFactory.Empty | asc | desc;
			var distinctOpt = _grammarPartsFactory.CreateIgnoredNonTerminal("distinctOpt");
			distinctOpt.Rule = distinct | _grammarPartsFactory.Empty;
			placeholderUnaryExpr.Rule = unaryOperator + ExpressionOrColumnName +
			                    new PreferredActionHint(PreferredActionType.Reduce);
			// Which operator binds first in a chain is settled by the precedence registered at the
			// end: in "a + b * c", "*" has level 10 and "+" level 9, so "b * c" is reduced first.
			placeholderBinaryExpr.Rule = ExpressionOrColumnName + placeholderBinaryOperator + ExpressionOrColumnName;
			placeholderBinaryOperator.Rule = arithmeticBinaryOperators;
			// The optional leading operand chooses between the two CASE forms: "CASE x WHEN 1 THEN
			// 'a' END" fills it, "CASE WHEN x = 1 THEN 'a' END" leaves it empty.
			placeholderCaseExpr.Rule =
				case_ + placeholderCaseExprImpl + placeholderCaseList + placeholderCaseElseOpt + end;
			placeholderCaseExprImpl.Rule = ExpressionOrColumnName | _grammarPartsFactory.Empty;
			placeholderCaseElseOpt.Rule = _grammarPartsFactory.Empty | (else_ + ExpressionOrColumnName);
			// The null delimiter means WHEN clauses follow one another with no separator, and at
			// least one is required.
			placeholderCaseList.Rule = _grammarPartsFactory.DefinePlusRule(placeholderCaseList, null, placeholderCaseExprSpecification);
			placeholderCaseExprSpecification.Rule = when + ExpressionOrColumnName + then + ExpressionOrColumnName;
			// notOpt allows both "x IS NULL" and "x IS NOT NULL".
			placeholderIsNull.Rule = ExpressionOrColumnName + is_ + notOpt + null_;
			// CAST(expr AS type) may be followed by a ".value(...)" call.
			placeholderCastExpr.Rule =
				cast + _grammarPartsFactory.OpenParen +
				ExpressionOrColumnName + as_ +
				TypeSpecification() + _grammarPartsFactory.CloseParen +
				placeholderOptionalWxml;
			// CONVERT puts the type first, then the operand, then an optional style.
			placeholderConvertExpr.Rule =
				convert + _grammarPartsFactory.OpenParen +
				TypeSpecification() + _grammarPartsFactory.Comma +
				ExpressionOrColumnName + placeholderConvertImplOpt + _grammarPartsFactory.CloseParen +
				placeholderOptionalWxml;
			// The style after the comma is a plain or parenthesized number, so both "CONVERT(int,
			// x, 101)" and "CONVERT(int, x, (101))" match.
			placeholderConvertImplOpt.Rule = _grammarPartsFactory.Empty | (_grammarPartsFactory.Comma + (_grammarPartsFactory.Number | (_grammarPartsFactory.OpenParen + _grammarPartsFactory.Number + _grammarPartsFactory.CloseParen)));
			// Optional suffix such as ".value(a, b)" whose arguments are an expression list.
			placeholderOptionalWxml.Rule =
				_grammarPartsFactory.Empty |
				(
					_grammarPartsFactory.Dot
					+ value
					+ _grammarPartsFactory.OpenParen
					+ placeholderExprList
					+ _grammarPartsFactory.CloseParen
				);
			// The "and" term that separates the two bounds is the same one used as a binary
			// operator.
			placeholderBetweenExpr.Rule =
				ExpressionOrColumnName
				+ placeholderBetweenExprOperator
				+ ExpressionOrColumnName + and + ExpressionOrColumnName;
			// Covers both BETWEEN and NOT BETWEEN.
			placeholderBetweenExprOperator.Rule = between | (not + between);
			// Shape is "name OVER ( [PARTITION BY list] ORDER BY list )"; the ORDER BY part is
			// required here.
			placeholderRankingExpressionStatement.Rule =
				placeholderRankingName + over + _grammarPartsFactory.OpenParen + placeholderPartitionByOpt + OrderClause + _grammarPartsFactory.CloseParen;
			// In C# "+" binds tighter than "|", so this reads as "(PARTITION BY list) | empty".
			placeholderPartitionByOpt.Rule = partition + by + placeholderExprList | _grammarPartsFactory.Empty;	
			OrderClause.Rule = order + by + placeholderOrderList;
			// One or more ORDER BY members separated by commas.
			placeholderOrderList.Rule = _grammarPartsFactory.DefinePlusRule(placeholderOrderList, _grammarPartsFactory.Comma, placeholderOrderMember);
			// Each member takes an optional ASC or DESC, for example "a DESC, b".
			placeholderOrderMember.Rule = ExpressionOrColumnName + sortOrderOpt;
			FunctionCall.Rule = funName + _grammarPartsFactory.OpenParen + funArgs + _grammarPartsFactory.CloseParen;
			// A function name has at most one dot, so "schema.fn" matches but a three-part name
			// does not.
			funName.Rule = _grammarPartsFactory.Identifier | (_grammarPartsFactory.Identifier + _grammarPartsFactory.Dot + _grammarPartsFactory.Identifier );
			// An empty argument list lets "f()" parse.
			funArgs.Rule = placeholderExprList | _grammarPartsFactory.Empty;
			// COUNT and COUNT_BIG share one rule and one CountNode type.
			placeholderCountExpression.Rule =
				(count | count_big)
				+ _grammarPartsFactory.OpenParen
				+ placeholderCountDefinition
				+ _grammarPartsFactory.CloseParen;
			// Accepts "COUNT(*)", "COUNT(x)" and "COUNT(DISTINCT x)"; DISTINCT is not offered with
			// "*".
			placeholderCountDefinition.Rule =
				star |
				(distinctOpt
				 + 
				 ExpressionOrColumnName);
			// The parentheses come from this rule, so the select appears without its own: "x NOT
			// IN (SELECT ...)" or "x IN (1, 2, 3)".
			placeholderInExpression.Rule =
				ExpressionOrColumnName
				+ (in_ | (not + in_))
				+ _grammarPartsFactory.OpenParen
				+ (placeholderExprList | _select)
				+ _grammarPartsFactory.CloseParen;
			
			// These ranking functions take no arguments but still need "()", for example
			// "ROW_NUMBER()".
			var rankingFunctions =
				(rowNumber | rank | denseRank | percentRank | cumeDist) +
				 _grammarPartsFactory.OpenParen +
				 _grammarPartsFactory.CloseParen;
			// FIRST_VALUE and LAST_VALUE take one operand, then an IGNORE NULLS or RESPECT NULLS
			// option; both options can match empty, so the suffix may be left out.
			var valueRankingFunctions
				= (firstValue | lastValue) +
				  _grammarPartsFactory.OpenParen +
				  ExpressionOrColumnName +
				  _grammarPartsFactory.CloseParen + 
				  (placeholderIgoreNullsOption | placeholderRespectNullsOption);
			// NTILE's argument is the inner expression non-terminal, not ExpressionOrColumnName,
			// so a bare column name is reached only through the inner alternatives.
			var ntileRankingFunction=
				ntile +
				_grammarPartsFactory.OpenParen +
				expression +
				_grammarPartsFactory.CloseParen;
			placeholderRankingName.Rule =
				rankingFunctions | valueRankingFunctions | ntileRankingFunction;
			// Again "+" binds tighter than "|": this is "(RESPECT NULLS) | empty".
			placeholderRespectNullsOption.Rule =
				respect + nulls | _grammarPartsFactory.Empty;
			placeholderIgoreNullsOption.Rule =
				ignore + nulls | _grammarPartsFactory.Empty;
			//Register operators
			_grammarPartsFactory.RegisterOperators(10, new[] { "*", "/", "%" });
			_grammarPartsFactory.RegisterOperators(9, new[] { "+", "-", "~" });
			_grammarPartsFactory.RegisterOperators(8,
			                                       new[]
				                                       {
					                                       "=", ">", "<", ">=", "<=", "<>", "!=", "!<", "!>", "LIKE",
					                                       "IN"
				                                       });
			_grammarPartsFactory.RegisterOperators(7, new[] { "^", "&", "|" });
			// NOT sits below comparisons and above AND, so "NOT a = b AND c" groups as "(NOT (a =
			// b)) AND c".
			_grammarPartsFactory.RegisterOperators(6, new[] { "NOT" });
			_grammarPartsFactory.RegisterOperators(5, new[] { "AND" }); 
			_grammarPartsFactory.RegisterOperators(4, new[] { "OR" });

			// One optional pair of parentheses around the expression, so "(a + b)" and "a + b"
			// both match the statement.
			return _grammarPartsFactory.OpenParen + expression + _grammarPartsFactory.CloseParen | expression;
		}

		/// <summary>
		/// Operand slot used throughout the rules: a full expression or a column name.
		/// </summary>
		internal NonTerminal ExpressionOrColumnName { get; }
		/// <summary>
		/// Function call rule, exposed so other grammar parts can refer to it.
		/// </summary>
		internal NonTerminal FunctionCall { get; }

		/// <summary>
		/// Each call makes new non-terminals, so CAST and CONVERT each get their own copy of the
		/// type rule.
		/// </summary>
		private NonTerminal TypeSpecification()
		{
			var max = _grammarPartsFactory.GetTerm("max");
			var typeSpecification = _grammarPartsFactory.CreateNonTerminal("typeSpecification");
			var typeDetails = _grammarPartsFactory.CreateNonTerminal("typeDetails");
			// The size part is optional, so a plain type name such as "int" matches alone.
			typeSpecification.Rule =
				_grammarPartsFactory.TypeName +
				(_grammarPartsFactory.Empty | typeDetails);
			// Takes either a number or "max", then an optional second number: "varchar(max)",
			// "varchar(20)" and "decimal(10, 2)" all match.
			typeDetails.Rule =
				_grammarPartsFactory.OpenParen +
				(_grammarPartsFactory.Number | max) +
				(_grammarPartsFactory.Empty | (_grammarPartsFactory.Comma + _grammarPartsFactory.Number)) +
				_grammarPartsFactory.CloseParen;
			return typeSpecification;
		}
	}
}
