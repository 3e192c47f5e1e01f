/*
 * Converts a filter clause tree to and from a bracketed, SQL-like text form. Serialize walks
 * groups recursively, joins each group's children with its upper-cased logical operator, and puts
 * nested groups and negated clauses in parentheses. Parse goes the other way: Tokenize splits the
 * text into words, bracketed names, quoted literals, parentheses and comparison symbols.
 * ParseGroup and ParseClause then consume that token list by index, and each returns the position
 * after what it read so its caller resumes there. Unknown operators or a NOT group that holds more
 * than one clause raise InvalidToolUsageException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Copilot;
using Pelvazo.Collections.Trees;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.Relational;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Copilot.PipelineSummary;

public static class StepFilterSerialization
{
	public static String Serialize(IMutableClauseGroup<Clause> clauseGroup)
	{
		// An empty group gives an empty string, which Parse reads back as an empty group.
		if(!clauseGroup.Children.Any())
			return String.Empty;

		// A group has a single operator that joins all of its children, so clauses a and b under
		// Or give "a OR b".
		return String.Join(" " + clauseGroup.LogicalOperator.ToString().ToUpperInvariant() + " ", clauseGroup.Children.Select(SerializedNode));
	}

	private static String SerializedNode(IMutableFilterNode<Clause> node)
	{
		return node.Match(
			clause => SerializedClause(clause),
			group => "(" + Serialize(group) + ")"
		);
	}

	private static String SerializedClause(Clause clause)
	{
		// When the left column has no database name, the column part is left empty.
		String columnName = clause.Column.DatabaseName.Safe(d => "[" + d.Value + "]") ?? String.Empty;

		// Quotes inside literals are doubled, which ParseValueExpression undoes. A clause with no
		// value expression gets an empty value, which the unary operators below never use.
		String value = clause.ValueExpression?.Match( columnClauseExpression =>
			columnClauseExpression.Column.DatabaseName.Safe(d => "[" + d.Value.EscapeByDoubling("]") + "]")!, literalClauseExpression =>
			"'" + literalClauseExpression.Value.EscapeByDoubling("'") + "'", parameterClauseExpression =>
			"@" + parameterClauseExpression.Name.Value
		) ?? String.Empty;

		// These keywords are the same strings that ParseOperator accepts, so each operator written
		// here parses back to the same operator.
		String result = clause.Operator switch
		{
			OperatorType.Equal => columnName + " = " + value,
			OperatorType.GreaterThan => columnName + " > " + value,
			OperatorType.GreaterThanOrEqual => columnName + " >= " + value,
			OperatorType.LessThan => columnName + " < " + value,
			OperatorType.LessThanOrEqual => columnName + " <= " + value,
			OperatorType.Contains => columnName + " CONTAINS " + value,
			OperatorType.StartsWith => columnName + " STARTS WITH " + value,
			OperatorType.EndsWith => columnName + " ENDS WITH " + value,
			OperatorType.IsNull => columnName + " IS NULL",
			OperatorType.IsNotNull => columnName + " IS NOT NULL",
			OperatorType.IsEmpty => columnName + " IS EMPTY",
			OperatorType.In => columnName + " IN (" + value + ")",
			OperatorType.HasValue => columnName + " HAS VALUE",
			_ => throw new ArgumentOutOfRangeException()
		};

		if(!clause.Not)
			return result;

		// ParseClause reads the NOT ( clause ) form back by setting Not on the single clause
		// inside the parentheses.
		return "NOT (" + result + ")";
	}

	public static IMutableClauseGroup<Clause> Parse(String filter)
	{
		if(String.IsNullOrWhiteSpace(filter))
			return ClauseGroup.CreateClauseGroup<Clause>(Guid.NewGuid());

		var tokens = Tokenize(filter);
		(IMutableClauseGroup<Clause> result, _) = ParseGroup(tokens, 0);

		// ParseGroup gives the root the last AND or OR it met. A root that ends up with any
		// operator other than And is placed as the only child of a fresh group, so only an And
		// root is returned as it is.
		if(result.LogicalOperator != LogicalOperator.And)
		{
			ClauseGroup<Clause> wrapper = ClauseGroup.CreateClauseGroup<Clause>(Guid.NewGuid());
			wrapper.AddNode(result);
			return wrapper;
		}

		return result;
	}

	private static (IMutableClauseGroup<Clause> Group, Int32 Pos) ParseGroup(List<String> tokens, Int32 pos)
	{
		List<IMutableFilterNode<Clause>> children = new();
		// The group's operator is the last AND or OR seen at this level, and earlier ones are
		// overwritten. For example, "a AND b OR c" yields one Or group of three clauses, with no
		// precedence applied.
		LogicalOperator pendingOperator = LogicalOperator.And;

		while(pos < tokens.Count)
		{
			// A closing parenthesis ends this group and is consumed, so the caller continues after
			// it.
			if(tokens[pos] == ")")
			{
				pos++;
				break;
			}

			if(tokens[pos] is "AND" or "OR")
			{
				pendingOperator = tokens[pos] == "OR" ? LogicalOperator.Or : LogicalOperator.And;
				pos++;
				continue;
			}

			if(tokens[pos] == "(")
			{
				// The recursive call reads up to and including the matching ")", or to the end of
				// the tokens if there is none.
				pos++;
				(IMutableClauseGroup<Clause> subGroup, Int32 newPos) = ParseGroup(tokens, pos);
				children.Add(subGroup);
				pos = newPos;
				continue;
			}

			(Clause clause, Int32 afterClause)  = ParseClause(tokens, pos);
			children.Add(clause);
			pos = afterClause;
		}

		ClauseGroup<Clause> result = ClauseGroup.CreateClauseGroup<Clause>(Guid.NewGuid(), children);
		result.SetLogicalOperator(pendingOperator);
		return (result, pos);
	}

	private static (Clause Clause, Int32 Pos) ParseClause(List<String> tokens, Int32 pos)
	{
		Boolean notFlag = false;

		// A bare NOT only flags the clause that follows it. NOT followed by "(" parses exactly one
		// clause inside the parentheses and then expects ")".
		if(pos < tokens.Count && tokens[pos] == "NOT")
		{
			notFlag = true;
			pos++;

			if(pos < tokens.Count && tokens[pos] == "(")
			{
				pos++;
				(Clause innerGroup, Int32 newPos) = ParseClause(tokens, pos);
				innerGroup.Not = true;

				// NOT covers one clause, so a group in its parentheses is reported rather than
				// negating only its first clause.
				if(newPos < tokens.Count && tokens[newPos] == ")")
					newPos++;
				else if(newPos < tokens.Count)
					throw new InvalidToolUsageException($"NOT applies to a single clause; '{tokens[newPos]}' follows the clause inside NOT ( ).");

				return (innerGroup, newPos);
			}
		}

		ILocalColumnReference? columnRef = null;

		// The column is optional. If the clause opens with an operator, such as "= @p", it gets a
		// NullLocalColumnReference.
		if(pos < tokens.Count && !IsOperatorToken(tokens, pos))
		{
			String colName = ParseIdentifier(tokens[pos]);
			columnRef = new LocalColumnReference(new ColumnId(colName), null, new(colName));
			pos++;
		}

		(OperatorType op, Int32 afterOp) = ParseOperator(tokens, pos);
		// For IN, an opening parenthesis is skipped and only one value expression is read before
		// the closing one, matching the single value that SerializedClause writes.
		Boolean inSetParen = op == OperatorType.In && afterOp < tokens.Count && tokens[afterOp] == "(";
		if(inSetParen)
			afterOp++;
		IFilterClauseExpression? valueExpr = null;
		Int32 valuePos = afterOp;

		// Unary operators take no value. A value is also skipped when the next token is ")", AND
		// or OR, which leaves ValueExpression null: "[a] = AND [b] > 1" gives an Equal clause with
		// no value.
		if(op is not OperatorType.IsNull and not OperatorType.IsNotNull and not OperatorType.HasValue and not OperatorType.IsEmpty && afterOp < tokens.Count && !IsGroupOrLogicalToken(tokens[afterOp]))
		{
			(IFilterClauseExpression expr, Int32 newAfterValue) = ParseValueExpression(tokens, afterOp);
			valueExpr = expr;
			valuePos = newAfterValue;
		}

		if(inSetParen && valuePos < tokens.Count && tokens[valuePos] == ")")
			valuePos++;

		Clause clause = new(Guid.NewGuid()) { Not = notFlag, Operator = op };
		clause.Column = columnRef ?? new NullLocalColumnReference();
		clause.ValueExpression = valueExpr;
		return (clause, valuePos);
	}

	private static String ParseIdentifier(String token)
	{
		// Only the outer pair of brackets is removed, and the characters inside are kept as
		// written.
		if(token.StartsWith("[") && token.EndsWith("]"))
			return token[1..^1];
		return token;
	}

	private static (IFilterClauseExpression Expr, Int32 NewPos) ParseValueExpression(List<String> tokens, Int32 pos)
	{
		String t = tokens[pos];

		// The first character decides the kind of value: @ means a parameter, a token wrapped in
		// quotes is a literal, and anything else is a column name.
		if(t.StartsWith("@"))
		{
			String name = t[1..];
			return (new FilterParameterClauseExpression(new(name)), pos + 1);
		}

		if(t.StartsWith("'") && t.EndsWith("'"))
		{
			// Doubled quotes collapse to one, reversing the escape in SerializedClause, so 'it''s'
			// becomes it's.
			String literal = t[1 ..^1].Replace("''", "'");
			return (new FilterLiteralClauseExpression(literal), pos + 1);
		}

		String columnName = ParseIdentifier(t);
		return (new FilterColumnClauseExpression(new LocalColumnReference(new ColumnId(columnName), null, new(columnName))), pos + 1);
	}

	private static (OperatorType Op, Int32 Pos) ParseOperator(List<String> tokens, Int32 pos)
	{
		// Running out of tokens where an operator is due, for example when a clause is only a
		// column name, is an error.
		if(pos >= tokens.Count)
			throw new InvalidToolUsageException("Unexpected end of filter expression: expected operator.");

		String token = tokens[pos];

		// Matching is exact and case-sensitive, so lowercase keywords are not recognized. Two- and
		// three-word operators need their following words; without them, control falls through to
		// the exception below.
		switch(token)
		{
			case "=":
				return (OperatorType.Equal, pos + 1);
			case ">":
				return (OperatorType.GreaterThan, pos + 1);
			case ">=":
				return (OperatorType.GreaterThanOrEqual, pos + 1);
			case "<":
				return (OperatorType.LessThan, pos + 1);
			case "<=":
				return (OperatorType.LessThanOrEqual, pos + 1);
			case "CONTAINS":
				return (OperatorType.Contains, pos + 1);
			case "STARTS":
				if(pos + 1 < tokens.Count && tokens[pos + 1] == "WITH")
					return (OperatorType.StartsWith, pos + 2);
				break;
			case "ENDS":
				if(pos + 1 < tokens.Count && tokens[pos + 1] == "WITH")
					return (OperatorType.EndsWith, pos + 2);
				break;
			case "IN":
				return (OperatorType.In, pos + 1);
			case "HAS":
				if(pos + 1 < tokens.Count && tokens[pos + 1] == "VALUE")
					return (OperatorType.HasValue, pos + 2);
				break;
			case "IS":
				if(pos + 1 < tokens.Count && tokens[pos + 1] == "EMPTY")
					return (OperatorType.IsEmpty, pos + 2);
				if(pos + 1 < tokens.Count && tokens[pos + 1] == "NULL")
					return (OperatorType.IsNull, pos + 2);
				if(pos + 2 < tokens.Count && tokens[pos + 1] == "NOT" && tokens[pos + 2] == "NULL")
					return (OperatorType.IsNotNull, pos + 3);
				break;
		}

		throw new InvalidToolUsageException("Unrecognized operator in filter expression: '" + token + "'");
	}

	private static Boolean IsOperatorToken(List<String> tokens, Int32 pos)
	{
		String t = tokens[pos];
		// Uses the same keywords as ParseOperator, so that ParseClause can tell a leading column
		// from a leading operator. IS counts as an operator when it is followed by NOT, even
		// without NULL.
		return t is "=" or ">" or ">=" or "<" or "<=" or "CONTAINS" or "IN"
			|| (t == "IS" && pos + 1 < tokens.Count && tokens[pos + 1] is "NULL" or "NOT" or "EMPTY")
			|| (t == "HAS" && pos + 1 < tokens.Count && tokens[pos + 1] == "VALUE")
			|| (t == "STARTS" && pos + 1 < tokens.Count && tokens[pos + 1] == "WITH")
			|| (t == "ENDS" && pos + 1 < tokens.Count && tokens[pos + 1] == "WITH");
	}

	private static Boolean IsGroupOrLogicalToken(String token)
	{
		return token == ")" || token == "AND" || token == "OR";
	}

	private static List<String> Tokenize(String input)
	{
		List<String> tokens = new();
		Int32 i = 0;

		while(i < input.Length)
		{
			if(Char.IsWhiteSpace(input[i]))
			{
				i++;
				continue;
			}

			// A parenthesis is always its own token, even when it touches other text.
			if(input[i] == '(' || input[i] == ')')
			{
				tokens.Add(input[i].ToString());
				i++;
				continue;
			}

			if(input[i] == '[')
			{
				// A bracketed name runs to the first ']', so it may contain spaces. Without a ']',
				// it takes the rest of the input.
				Int32 close = input.IndexOf(']', i + 1);
				if(close == -1)
					close = input.Length - 1;
				tokens.Add(input[i..(close + 1)]);
				i = close + 1;
				continue;
			}

			if(input[i] == '\'')
			{
				// A literal ends at the first quote that is not doubled. Doubled quotes stay
				// inside the token, and an unterminated literal runs to the end of the input.
				Int32 end = i + 1;
				while(end < input.Length)
				{
					if(input[end] == '\'' && end + 1 < input.Length && input[end + 1] == '\'')
					{
						end += 2;
						continue;
					}
					if(input[end] == '\'')
					{
						end++;
						break;
					}
					end++;
				}
				tokens.Add(input[i..end]);
				i = end;
				continue;
			}

			if(input[i] == '<' || input[i] == '>' || input[i] == '=')
			{
				// A following '=' joins the symbol, giving >=, <= or ==. Other pairs, such as <>,
				// become two separate tokens.
				if(i + 1 < input.Length && input[i + 1] == '=')
				{
					tokens.Add(input[i..(i + 2)]);
					i += 2;
				}
				else
				{
					tokens.Add(input[i].ToString());
					i++;
				}
				continue;
			}

			if(input[i] == '@')
			{
				Int32 end = i + 1;
				// A parameter name ends at whitespace, a parenthesis or a comparison symbol, so
				// "@p)" splits into @p and ")".
				while(end < input.Length && !Char.IsWhiteSpace(input[end]) && input[end] != ')' && input[end] != '(' && input[end] != '=' && input[end] != '>' && input[end] != '<')
					end++;
				tokens.Add(input[i..end]);
				i = end;
				continue;
			}

			{
				Int32 end = i;
				// Plain words, meaning keywords and bare column names, also stop at '[', so "a[b]"
				// becomes the tokens a and [b].
				while(end < input.Length && !Char.IsWhiteSpace(input[end]) && input[end] != ')' && input[end] != '(' && input[end] != '=' && input[end] != '>' && input[end] != '<' && input[end] != '[')
					end++;
				tokens.Add(input[i..end]);
				i = end;
				continue;
			}
		}

		return tokens;
	}
}
