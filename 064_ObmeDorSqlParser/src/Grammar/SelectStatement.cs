/*
 * Defines the Irony grammar rule for a SQL SELECT statement, from its optional ALL/DISTINCT and
 * TOP parts through the select list, FROM sources, WHERE, GROUP BY/HAVING and ORDER BY. The
 * constructor receives shared grammar pieces (parts factory, table name, column name, expression
 * and the enclosing query rule) and configures this non-terminal to build a SelectNode.
 * StatementDefinition fetches keyword terms from the factory, creates the sub-rule non-terminals,
 * wires their rules to one another and returns the top-level sequence. Typed non-terminals name
 * the syntax tree node each match produces; transient and ignored ones only group parts of a rule.
 */
using Autofac.AttributeExtensions;
using Irony.Parsing;
using ObmeDor.SqlParser.SyntaxTree;
using ObmeDor.SqlParser.SyntaxTree.ExpressionNodes;
using ObmeDor.SqlParser.SyntaxTree.SelectSourceNodes;
using ObmeDor.SqlParser.SyntaxTree.SelectTargetNodes;

namespace ObmeDor.SqlParser.Grammar {
	/// <summary>
	/// Original BNF grammar:
	/// 	SelectStatement = SELECT selRestrOpt topStatementOptional selList fromOpt whereClauseOpt groupClauseOpt orderClauseOpt ;
	/// </summary>
	public class SelectStatement : NamedNonTerminalBase {
		private readonly GrammarPartsFactory _parts;
		private readonly TableName _tableName;
		private readonly ColumnName _columnName;
		private readonly ExpressionStatement _expression;
		/// <summary>
		/// The enclosing query rule is passed in rather than built here, so that a parenthesised
		/// subquery in FROM can refer back to it and nest recursively.
		/// </summary>
		private readonly NonTerminal _queryStatement;

		public SelectStatement(
			[ArgumentFor("parts")] GrammarPartsFactory parts,
			[ArgumentFor("tableName")] TableName tableName,
			[ArgumentFor("columnName")] ColumnName columnName,
			[ArgumentFor("expression")] ExpressionStatement expression,
			[ArgumentFor("queryStatement")] NonTerminal queryStatement) : base("selectStatement") {
			_parts = parts;
			_tableName = tableName;
			_columnName = columnName;
			_expression = expression;
			_queryStatement = queryStatement;

			// Clearing NoAstNode makes Irony create an AST node for this non-terminal, and the
			// node is a SelectNode.
			AstConfig.NodeType = typeof(SelectNode);
			SetFlag(TermFlags.NoAstNode, false);
		}

		protected override BnfExpression StatementDefinition() {
			var on = _parts.GetPunctuationTerm("ON");
			var selectTerm = _parts.GetTerm("SELECT");
			var as_ = _parts.GetPunctuationTerm("AS");
			var star = _parts.GetPunctuationTerm(".*");
			var from = _parts.GetPunctuationTerm("FROM");
			var with = _parts.GetPunctuationTerm("WITH");
			var distinct = _parts.GetPunctuationTerm("DISTINCT");
			var join = _parts.GetPunctuationTerm("JOIN");

			var full = _parts.GetPunctuationTerm("FULL");
			var left = _parts.GetPunctuationTerm("LEFT");
			var right = _parts.GetPunctuationTerm("RIGHT");
			var outer = _parts.GetPunctuationTerm("OUTER");
			var inner = _parts.GetPunctuationTerm("INNER");
			var cross = _parts.GetPunctuationTerm("CROSS");
			var apply = _parts.GetPunctuationTerm("APPLY");
			var pivot = _parts.GetPunctuationTerm("PIVOT");
			var for_ = _parts.GetPunctuationTerm("FOR");
			var in_ = _parts.GetPunctuationTerm("IN");

			var where = _parts.GetPunctuationTerm("WHERE");
			var groupWord = _parts.GetPunctuationTerm("GROUP");
			var having = _parts.GetPunctuationTerm("HAVING");
			var by = _parts.GetPunctuationTerm("BY");
			var allColumnsStar = _parts.GetPunctuationTerm("*");

			var topWord = _parts.GetPunctuationTerm("TOP");
			// WITH TIES reuses the same WITH term that also opens table hints in withOpt.
			var withTies = with + _parts.GetPunctuationTerm("TIES");
			var percent = _parts.GetPunctuationTerm("PERCENT");

			var whereClauseOpt = _parts.CreateNonTerminal<SyntaxTreeNode>("whereClauseOpt");
			var whereClause = _parts.CreateTransientNonTerminal("whereClause");
			var selRestrOpt = _parts.CreateNonTerminal("selRestrOpt");
			var topStatementOptional = _parts.CreateNonTerminal<SyntaxTreeNode>("topStatementOptional");
			var topStatement = _parts.CreateTransientNonTerminal("topStatement");
			var topSpecification = _parts.CreateNonTerminal<SyntaxTreeNode>("topSpecification");
			var selList = _parts.CreateNonTerminal<SyntaxTreeNode>("selList");
			var fromOpt = _parts.CreateNonTerminal<SyntaxTreeNode>("fromOpt");
			var fromTableList = _parts.CreateTransientNonTerminal("fromTableList");
			var tableSourceList = _parts.CreateNonTerminal<ListSelectSourceNode>("tableSourceList");
			var tableSource = _parts.CreateTransientNonTerminal("tableSource");

			var groupClauseOpt = _parts.CreateNonTerminal<ExpressionListNode>("groupClauseOpt");
			var havingClauseOpt = _parts.CreateTransientNonTerminal("havingClauseOpt");
			var expressionList = _parts.CreateNonTerminal<ExpressionListNode>("expressionList");
			var orderClauseOpt = _parts.CreateNonTerminal<ExpressionListNode>("orderClauseOpt");

			var columnItem = _parts.CreateTransientNonTerminal("columnItem");
			var allSource = _parts.CreateNonTerminal<AllSelectTargetNode>("allSource");
			var columnSource = _parts.CreateNonTerminal<ColumnSelectTargetNode>("columnSource");
			var expressionSource = _parts.CreateNonTerminal<ExpressionSelectTargetNode>("expressionSource");
			var expressionEqualSource= _parts.CreateNonTerminal<ExpressionAssignSelectTargetNode>("expressionEqualSource");
			var tableColumnsSource = _parts.CreateNonTerminal<TableSelectTargetNode>("tableColumnsSource");
			var aliasName = _parts.CreateTransientNonTerminal("aliasName");
			// nameof(aliasName) yields "aliasName", so this typed rule shares its name with the
			// transient one. It makes a quoted alias such as AS 'total' produce an IdentifierNode.
			var aliasName_literal = _parts.CreateNonTerminal<IdentifierNode>(nameof(aliasName));
			var aliasDef = _parts.CreateTransientNonTerminal("aliasDefinition");
			var aliasOpt = _parts.CreateTransientNonTerminal("aliasOpt");
			var tableAlias = _parts.CreateTransientNonTerminal("tableAliasOpt");
			var aggregateName = _parts.CreateIgnoredNonTerminal("aggregateName");
			var fromTableName = _parts.CreateNonTerminal<TableSelectSourceNode>("fromTableName");
			var withOpt = _parts.CreateIgnoredNonTerminal("withOpt");
			var tableHintList = _parts.CreateNonTerminal("tableHintList");
			var tableHint = _parts.CreateTransientNonTerminal("tableHint");
			var functionSource = _parts.CreateNonTerminal<FunctionSelectSourceNode>("functionSource");
			var joinTableSource = _parts.CreateNonTerminal<JoinSelectSourceNode>("joinTableSource");
			var joinOperator = _parts.CreateIgnoredNonTerminal("joinOperator");
			var crossJoinTableSource = _parts.CreateNonTerminal<ListSelectSourceNode>("crossJoinTableSource");
			var applyTableSource = _parts.CreateNonTerminal<ApplySelectSourceNode>("applyTableSource");
			var pivotTableSource = _parts.CreateNonTerminal<PivotSelectSourceNode>("pivotTableSource");
			var pivotColumnList = _parts.CreateNonTerminal<SyntaxTreeNode>("pivotColumnList");
			var pivotDef = _parts.CreateNonTerminal<SyntaxTreeNode>("pivotDefinition");
			var subQueryTableSource= _parts.CreateNonTerminal<SubQuerySelectSourceNode>("subQueryTableSource");

			// Optional keywords are grouped in ignored non-terminals: the parser counts an unnamed
			// group as a child node of its own, which a transient rule may not have beside its one
			// real child.
			var asOpt = _parts.CreateIgnoredNonTerminal("asOpt");
			asOpt.Rule = _parts.Empty | as_;
			var percentOpt = _parts.CreateIgnoredNonTerminal("percentOpt");
			percentOpt.Rule = _parts.Empty | percent;
			var withTiesOpt = _parts.CreateIgnoredNonTerminal("withTiesOpt");
			withTiesOpt.Rule = _parts.Empty | withTies;

			aliasOpt.Rule = _parts.Empty
			               | asOpt
			               + aliasDef;

			aliasDef.Rule = asOpt + aliasName;
			aliasName.Rule = _parts.Identifier | aliasName_literal;
			aliasName_literal.Rule = (Terminal)_parts.StringLiteral;

			tableAlias.Rule = _parts.Empty
			                  | asOpt
			                  + _parts.Identifier;

			// The only comparison allowed in a select-list assignment is "=", as in total = a + b.
			string[] compareOps = new string[] {"="};
			string[] selRestrTerms = new string[] {"ALL"};
			string[] tableHintTerms = new string[]
			{"NOLOCK", "NOWAIT", "PAGLOCK", "READCOMMITTED", "READCOMMITTEDLOCK", "READPAST", "READUNCOMMITTED",
				"REPEATABLEREAD", "ROWLOCK"};
			string[] aggregateNameTerms = new string[]
			{"Avg", "Min", "Max", "StDev", "StDevP", "Sum", "Var", "VarP"};

			var compareOp = _parts.GetTerm(compareOps[0]);

			// Matches ALL, DISTINCT or nothing, so at most one restriction keyword can follow
			// SELECT.
			selRestrOpt.Rule = _parts.Empty
			                   | _parts.GetTerm(selRestrTerms[0])
			                   | distinct;

			topStatementOptional.Rule = _parts.Empty | topStatement;
			// Accepts forms such as TOP 10, TOP (5) PERCENT and TOP 3 WITH TIES. The count must be
			// a number, either bare or in parentheses.
			topStatement.Rule = topWord + topSpecification + percentOpt + withTiesOpt;
			topSpecification.Rule = _parts.Number | (_parts.OpenParen + _parts.Number + _parts.CloseParen);

			// The select list is a comma-delimited list rule of column items.
			selList.Rule = _parts.DefinePlusRule(selList, _parts.Comma, columnItem);

			// Examples: o.* matches tableColumnsSource, a lone * matches allSource, total = a + b
			// matches expressionEqualSource, and Name AS n matches columnSource.
			columnItem.Rule = columnSource | expressionSource | expressionEqualSource | tableColumnsSource | allSource;
			columnSource.Rule = _columnName + aliasOpt;
			expressionSource.Rule = _expression + aliasOpt;
			// The target of the assignment is a plain identifier, not a column name. The right
			// side may be any expression or a column name.
			expressionEqualSource.Rule = _parts.Identifier + compareOp + _expression.ExpressionOrColumnName;
			// The ".*" term follows the table name directly, as in o.*.
			tableColumnsSource.Rule = _tableName + star;

			allSource.Rule = allColumnsStar;

			fromOpt.Rule = _parts.Empty | fromTableList;
			fromTableList.Rule = from + tableSourceList;
			// Comma-separated table sources, such as FROM a, b.
			tableSourceList.Rule = _parts.DefinePlusRule(tableSourceList, _parts.Comma, tableSource);
			// The join, cross join, apply and pivot alternatives each begin with tableSource. This
			// left recursion lets them chain, as in a JOIN b ON x CROSS APPLY f(y).
			tableSource.Rule = fromTableName | functionSource | joinTableSource | crossJoinTableSource |
			                   applyTableSource | pivotTableSource
			                   | subQueryTableSource;
			// Example: Orders o WITH (NOLOCK, ROWLOCK), where both the alias and the hint block
			// are optional.
			fromTableName.Rule = _tableName + tableAlias + withOpt;
			withOpt.Rule = with + _parts.OpenParen + tableHintList + _parts.CloseParen | _parts.Empty;
			tableHintList.Rule = _parts.DefinePlusRule(tableHintList, _parts.Comma, tableHint);
			// The hint words are taken by explicit index. A word added to tableHintTerms is not
			// accepted until a matching alternative is added here.
			tableHint.Rule = _parts.GetTerm(tableHintTerms[0])
			                 | _parts.GetTerm(tableHintTerms[1])
			                 | _parts.GetTerm(tableHintTerms[2])
			                 | _parts.GetTerm(tableHintTerms[3])
			                 | _parts.GetTerm(tableHintTerms[4])
			                 | _parts.GetTerm(tableHintTerms[5])
			                 | _parts.GetTerm(tableHintTerms[6])
			                 | _parts.GetTerm(tableHintTerms[7])
			                 | _parts.GetTerm(tableHintTerms[8]);
			functionSource.Rule = _expression.FunctionCall + tableAlias;
			// Covers INNER, FULL/LEFT/RIGHT with optional OUTER, or nothing, which makes plain
			// JOIN valid. CROSS JOIN has its own rule because it takes no ON condition.
			joinOperator.Rule = (inner | ((full | left | right) + (_parts.Empty | outer))) | _parts.Empty;
			joinTableSource.Rule = tableSource + joinOperator + join + tableSource + on + _expression;
			crossJoinTableSource.Rule = tableSource + cross + join + tableSource;
			// Matches CROSS APPLY or OUTER APPLY. The OUTER term is shared with the outer-join
			// operator.
			applyTableSource.Rule = tableSource + (cross | outer) + apply + tableSource;
			// A pivot requires a closing alias through aliasDef, for example t PIVOT (Sum(Amount)
			// FOR Region IN (North, South)) AS p.
			pivotTableSource.Rule = tableSource + pivot + _parts.OpenParen + pivotDef + _parts.CloseParen + aliasDef;
			pivotColumnList.Rule = _parts.DefinePlusRule(pivotColumnList, _parts.Comma, _columnName);

			// Reads an aggregate over one column, the pivoting column after FOR, and the list of
			// output columns inside IN (...).
			pivotDef.Rule = aggregateName + _parts.OpenParen + _columnName + _parts.CloseParen + for_ + _columnName +
			                in_ + _parts.OpenParen + pivotColumnList + _parts.CloseParen;
			// As with table hints, each aggregate name is listed by index. Extending
			// aggregateNameTerms also requires a new alternative here.
			aggregateName.Rule = _parts.GetTerm(aggregateNameTerms[0])
			                     | _parts.GetTerm(aggregateNameTerms[1])
			                     | _parts.GetTerm(aggregateNameTerms[2])
			                     | _parts.GetTerm(aggregateNameTerms[3])
			                     | _parts.GetTerm(aggregateNameTerms[4])
			                     | _parts.GetTerm(aggregateNameTerms[5])
			                     | _parts.GetTerm(aggregateNameTerms[6])
			                     | _parts.GetTerm(aggregateNameTerms[7]);

			// A derived table must be parenthesised and must have an alias, as in (SELECT ...) AS
			// s.
			subQueryTableSource.Rule = (_parts.OpenParen + _queryStatement + _parts.CloseParen) + aliasDef;

			whereClauseOpt.Rule = _parts.Empty | whereClause;
			whereClause.Rule = where + _expression;

			// HAVING can only follow a GROUP BY list. A HAVING clause without GROUP BY does not
			// match this rule.
			groupClauseOpt.Rule = _parts.Empty | (groupWord + by + expressionList + havingClauseOpt);
			expressionList.Rule = _parts.DefinePlusRule(expressionList, _parts.Comma, _expression.ExpressionOrColumnName);

			havingClauseOpt.Rule = _parts.Empty | (having + _expression);
			// The ORDER BY syntax comes from the shared expression grammar rather than being
			// defined here.
			orderClauseOpt.Rule = _parts.Empty | _expression.OrderClause;

			// The fixed order of this sequence enforces SQL clause order. For example, a WHERE
			// placed after GROUP BY fails to parse.
			return selectTerm + selRestrOpt + topStatementOptional + selList + fromOpt +
			       whereClauseOpt + groupClauseOpt + orderClauseOpt;
		}
	}
}
