using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Copilot;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Loaders.Filter;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Copilot.PipelineSummary;

// Converts between the domain model filter's typed clauses and a SQL-like filter
// expression string, e.g.
//
//   [Column1] = 'value' AND (NOT ([Column2] IS NULL) OR [Column3] >= @Param1)
//
// Structural node kinds use SQL spelling (=, >=, CONTAINS, STARTS WITH, IS NULL,
// IS NOT NULL, IN, ...) rather than Pelvazo's internal labels, so the emitted
// expression reads like ordinary source filter syntax. Serialization and parsing
// are kept as a matched inverse pair.
public static class LoaderFilterSerialization
{
    // Serializes a filter's value (not its id) so two structurally-identical
    // filters produce the same string.
    public static string Serialize(IMutableClauseGroup<LoaderClause> clauseGroup)
    {
        // An empty group serializes to an empty string rather than "()", which Parse reads back as
        // an empty group.
        if (!clauseGroup.Children.Any())
        {
            return string.Empty;
        }

        var serialized = clauseGroup.Children.Select(SerializedNode);
        // The operator is spaced and upper-cased so it tokenizes as the exact "AND"/"OR" keywords
        // the parser compares against.
        var opToken = $" {clauseGroup.LogicalOperator.ToString().ToUpperInvariant()} ";

        return serialized.Join(opToken);
    }

    private static string SerializedNode(IMutableFilterNode<LoaderClause> node) =>
        node.Match(
            clause => SerializedClause(clause),
            group => "(" + Serialize(group) + ")");

    private static string SerializedClause(LoaderClause clause)
    {
        // An empty/null ColumnName is neutralized to an empty token rather than
        // emitted as a bare "[]", and column names are bracket-escaped by doubling
        // embedded "]".
        string Bracket(string name) => "[" + name.EscapeByDoubling("]") + "]";
        string Ident(string name) => name.NullIfEmpty().Safe(Bracket) ?? string.Empty;

        var expression = clause.ValueExpression?.Match(
            column => column.ColumnName.NullIfEmpty().Safe(Bracket) ?? string.Empty,
            // Quote literals SQL-style and parameters explicitly, so parsing the
            // emitted value back yields the same node instead of collapsing into a
            // column reference.
            literal => "'" + literal.Value.EscapeByDoubling("'") + "'",
            parameter => "@" + parameter.Name.Value) ?? string.Empty;

        var clauseExpression = clause.Operator switch
        {
            OperatorType.Equal => $"{Ident(clause.ColumnName)} = {expression}",
            OperatorType.GreaterThan => $"{Ident(clause.ColumnName)} > {expression}",
            OperatorType.GreaterThanOrEqual => $"{Ident(clause.ColumnName)} >= {expression}",
            OperatorType.LessThan => $"{Ident(clause.ColumnName)} < {expression}",
            OperatorType.LessThanOrEqual => $"{Ident(clause.ColumnName)} <= {expression}",
            OperatorType.Contains => $"{Ident(clause.ColumnName)} CONTAINS {expression}",
            OperatorType.StartsWith => $"{Ident(clause.ColumnName)} STARTS WITH {expression}",
            OperatorType.EndsWith => $"{Ident(clause.ColumnName)} ENDS WITH {expression}",
            OperatorType.IsNull => $"{Ident(clause.ColumnName)} IS NULL",
            OperatorType.IsNotNull => $"{Ident(clause.ColumnName)} IS NOT NULL",
            OperatorType.IsEmpty => $"{Ident(clause.ColumnName)} IS EMPTY",
            OperatorType.In => $"{Ident(clause.ColumnName)} IN ({expression})",
            OperatorType.HasValue => $"{Ident(clause.ColumnName)} HAS VALUE",
            _ => throw new ArgumentOutOfRangeException()
        };

        // Negation wraps the whole clause in parentheses, so "NOT ([A] = 'x')" parses back to a
        // single clause with Not set.
        return clause.Not ? $"NOT ({clauseExpression})" : clauseExpression;
    }

    // Parses a filter expression string in the SQL-like format into a filter.
    //
    // Syntax:
    //   - ( ) control precedence.
    //   - Clause: [Column] = 'value' | [Column] = @Param | [Column] IN (...) |
    //             [Column] IS NULL | [Column] HAS VALUE | NOT ([Column] IS NULL).
    //   - Bracketed identifiers ([Column]) appear as column-name clause subjects.
    //   - Operators: "=", ">", ">=", "<", "<=",
    //     "CONTAINS", "STARTS WITH", "ENDS WITH", "IN", "HAS VALUE",
    //     "IS NULL", "IS NOT NULL", "IS EMPTY".
    //   - Each group takes the last AND/OR it contains as its logical operator.
    public static IMutableClauseGroup<LoaderClause> Parse(string filter)
    {
        // Null, empty or whitespace input yields an empty group, the inverse of Serialize
        // returning an empty string for a group with no children.
        if (string.IsNullOrWhiteSpace(filter))
        {
            return ClauseGroup.CreateClauseGroup<LoaderClause>(Guid.NewGuid());
        }

        var tokens = Tokenize(filter);
        var (root, _) = ParseGroup(tokens, 0);

        // Wrap as the top-level group if logical operator at top level.
        if (root.LogicalOperator != LogicalOperator.And)
        {
            // If root logical operator is OR, wrap in a new group.
            var wrapper = ClauseGroup.CreateClauseGroup<LoaderClause>(Guid.NewGuid());
            wrapper.AddNode(root);
            return wrapper;
        }

        return root;
    }

    private static (IMutableClauseGroup<LoaderClause> group, int pos) ParseGroup(List<string> tokens, int pos)
    {
        var children = new List<IMutableFilterNode<LoaderClause>>();
        LogicalOperator? logicalOp = null;

        while (pos < tokens.Count)
        {
            var token = tokens[pos];

            // A ")" ends the current group and is consumed; at the top level a stray ")" stops
            // parsing and the remaining tokens are ignored.
            if (token == ")")
            {
                pos++;
                break;
            }

            if (token is "AND" or "OR")
            {
                // Each AND/OR overwrites the previous one, so in "A AND B OR C" the group's
                // operator ends up as Or for all three children.
                logicalOp = tokens[pos] == "OR" ? LogicalOperator.Or : LogicalOperator.And;
                pos++;
                continue;
            }

            if (token == "(")
            {
                pos++;
                var (subGroup, newPos) = ParseGroup(tokens, pos);
                children.Add(subGroup);
                pos = newPos;
                continue;
            }

            // Otherwise parse as clause.
            var (clause, newClausePos) = ParseClause(tokens, pos);
            children.Add(clause);
            pos = newClausePos;
        }

        var mutableGroup = ClauseGroup.CreateClauseGroup<LoaderClause>(Guid.NewGuid(), children);
        // A group without any AND/OR, such as a single clause, defaults to And.
        mutableGroup.SetLogicalOperator(logicalOp ?? LogicalOperator.And);

        return (mutableGroup, pos);
    }

    private static (LoaderClause clause, int pos) ParseClause(List<string> tokens, int pos)
    {
        bool negate = false;

        // NOT followed by "(" recurses into one clause and sets Not on it, matching the "NOT
        // (...)" shape that serialization emits for negated clauses.
        if (pos < tokens.Count && tokens[pos] == "NOT")
        {
            negate = true;
            pos++;
            if (pos < tokens.Count && tokens[pos] == "(")
            {
                pos++;
                var (innerClause, newPos) = ParseClause(tokens, pos);

                innerClause.Not = true;

                // The closing parenthesis is consumed only when present, so a missing ")" at the
                // end is tolerated rather than reported; any other token there means the
                // parentheses hold more than the one clause NOT covers.
                if (newPos < tokens.Count && tokens[newPos] == ")")
                {
                    newPos++;
                }
                else if (newPos < tokens.Count)
                {
                    throw new InvalidToolUsageException($"NOT applies to a single clause in a source filter expression; '{tokens[newPos]}' follows the clause inside NOT ( ).");
                }

                return (innerClause, newPos);
            }
        }

        string? columnName = null;

        // The subject column is optional: when the token is already an operator, ColumnName stays
        // null, mirroring the empty token serialization writes for an empty name.
        if (pos < tokens.Count && !IsOperatorToken(tokens, pos))
        {
            columnName = ParseIdentifier(tokens[pos]);
            pos++;
        }

        var (op, newOpPos) = ParseOperator(tokens, pos);
        pos = newOpPos;

        ILoaderClauseExpression? valueExp = null;

        // Unary operators take no value, and a following ")", AND or OR means the value is absent,
        // so ValueExpression stays null.
        if (op != OperatorType.IsNull
            && op != OperatorType.IsNotNull
            && op != OperatorType.HasValue
            && op != OperatorType.IsEmpty
            && pos < tokens.Count
            && !IsGroupOrLogicalToken(tokens[pos]))
        {
            // For IN, "(" is skipped only when something other than ")" follows; only one value
            // expression is read from the list.
            var inList = op == OperatorType.In && tokens[pos] == "(" && pos + 1 < tokens.Count && tokens[pos + 1] != ")";
            var (exp, newExpPos) = ParseValueExpression(tokens, inList ? pos + 1 : pos);
            valueExp = exp;
            pos = newExpPos;

            if (inList && pos < tokens.Count && tokens[pos] == ")")
            {
                pos++;
            }
        }

        var clause = new LoaderClause(Guid.NewGuid())
        {
            Not = negate,
            Operator = op,
            ColumnName = columnName,
            ValueExpression = valueExp
        };

        return (clause, pos);
    }

    private static string ParseIdentifier(string token)
    {
        // Strip brackets and unescape embedded "]" doubling if present.
        if (token.StartsWith("[") && token.EndsWith("]"))
        {
            // "[Col]" gives "Col", and "a]]b" inside brackets gives "a]b", undoing the doubling
            // applied when serializing.
            var inner = token[1..^1];
            return inner.Replace("]]", "]");
        }
        return token;
    }

    private static (ILoaderClauseExpression expression, int pos) ParseValueExpression(List<string> tokens, int pos)
    {
        var token = tokens[pos];

        if (token.StartsWith("@"))
        {
            var inner = token[1..];
            return (new ParameterLoaderClauseExpression(new ParameterName(inner)), pos + 1);
        }

        if (token.StartsWith("'") && token.EndsWith("'"))
        {
            // "'it''s'" gives it's, undoing the quote doubling applied when serializing.
            var inner = token[1..^1].Replace("''", "'");
            return (new LiteralLoaderClauseExpression(inner), pos + 1);
        }

        // All literal values are emitted as quoted strings, so an unquoted token here
        // is a column reference (identifier-shaped). Operators are resolved earlier by
        // ParseOperator and so never reach this point as part of a value expression.
        return (new ColumnLoaderClauseExpression(ParseIdentifier(token)), pos + 1);
    }

    private static (OperatorType op, int pos) ParseOperator(List<string> tokens, int pos)
    {
        if (pos >= tokens.Count)
        {
            // Parsing fails with InvalidToolUsageException instead of returning a partial filter
            // when an operator is missing or unknown.
            throw new InvalidToolUsageException("Unexpected end of source filter expression: expected operator.");
        }

        var token = tokens[pos];

        // Single-word operators.
        switch (token)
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
                if (pos + 1 < tokens.Count && tokens[pos + 1] == "WITH")
                {
                    return (OperatorType.StartsWith, pos + 2);
                }
                // STARTS, ENDS, HAS or IS without the expected next word falls through to the
                // unrecognized-operator error.
                break;
            case "ENDS":
                if (pos + 1 < tokens.Count && tokens[pos + 1] == "WITH")
                {
                    return (OperatorType.EndsWith, pos + 2);
                }
                break;
            case "IN":
                return (OperatorType.In, pos + 1);
            case "HAS":
                if (pos + 1 < tokens.Count && tokens[pos + 1] == "VALUE")
                {
                    return (OperatorType.HasValue, pos + 2);
                }
                break;
            case "IS":
                // Check for multi-word operators.
                if (pos + 1 < tokens.Count && tokens[pos + 1] == "EMPTY")
                {
                    return (OperatorType.IsEmpty, pos + 2);
                }
                else if (pos + 1 < tokens.Count && tokens[pos + 1] == "NULL")
                {
                    return (OperatorType.IsNull, pos + 2);
                }
                else if (pos + 2 < tokens.Count && tokens[pos + 1] == "NOT" && tokens[pos + 2] == "NULL")
                {
                    return (OperatorType.IsNotNull, pos + 3);
                }
                break;
        }

        throw new InvalidToolUsageException($"Unrecognized operator in source filter expression: '{token}'");
    }

    private static bool IsOperatorToken(List<string> tokens, int pos)
    {
        var token = tokens[pos];

        var isMatchingOperator =
            token is "=" or ">" or ">=" or "<" or "<=" or "IN" or "CONTAINS";

        if (!isMatchingOperator)
        {
            // The "is" pattern binds tighter than "&&", so a "NULL", "NOT" or "EMPTY" token counts
            // as an operator here even when the current token is not IS.
            isMatchingOperator = token == "IS" && pos + 1 < tokens.Count && tokens[pos + 1] is "NULL" or "NOT" or "EMPTY";
        }

        if (!isMatchingOperator)
        {
            isMatchingOperator = token == "HAS" && pos + 1 < tokens.Count && tokens[pos + 1] == "VALUE";
        }

        if (!isMatchingOperator)
        {
            isMatchingOperator = token is "STARTS" or "ENDS" && pos + 1 < tokens.Count && tokens[pos + 1] is "WITH";
        }

        return isMatchingOperator;
    }

    private static bool IsGroupOrLogicalToken(string token) =>
        token is ")" or "AND" or "OR";

    private static List<string> Tokenize(string input)
    {
        List<string> tokens = [];
        var pos = 0;

        while (pos < input.Length)
        {
            if (char.IsWhiteSpace(input[pos]))
            {
                pos++;
                continue;
            }

            if (input[pos] is '(' or ')')
            {
                tokens.Add(input[pos].ToString());
                pos++;
                continue;
            }

            // Bracketed identifier: [Column]
            if (input[pos] == '[')
            {
                // The match is the first ']' after '[', so a doubled "]]" inside a name ends the
                // token early; an unclosed '[' runs to the end of the input instead of throwing.
                var closeBracket = input.IndexOf(']', pos + 1);
                if (closeBracket == -1)
                {
                    closeBracket = input.Length - 1;
                }
                tokens.Add(input[pos..(closeBracket + 1)]);
                pos = closeBracket + 1;
                continue;
            }

            // Quoted text.
            if (input[pos] == '\'')
            {
                // A quote doubled as "''" is skipped as part of the literal, so 'it''s' stays one
                // token; an unterminated quote runs to the end of the input.
                var end = pos + 1;
                while (end < input.Length)
                {
                    // The doubled-quote test must come before the single-quote test, otherwise the
                    // first quote of "''" would end the literal.
                    if (input[end] == '\'' && end + 1 < input.Length && input[end + 1] == '\'')
                    {
                        end += 2;
                        continue;
                    }
                    if (input[end] == '\'')
                    {
                        end++;
                        break;
                    }
                    end++;
                }
                tokens.Add(input[pos..end]);
                pos = end;
                continue;
            }

            // Comparison operators, single or two characters.
            if (input[pos] is '<' or '=' or '>')
            {
                // Two-character operators are tried first, so ">=" becomes one token rather than
                // ">" then "=".
                if (pos + 1 < input.Length && input[pos + 1] == '=')
                {
                    tokens.Add(input.Substring(pos, 2));
                    pos += 2;
                    continue;
                }
                tokens.Add(input[pos].ToString());
                pos++;
                continue;
            }

            // @Param.
            if (input[pos] == '@')
            {
                var end = pos + 1;
                // A parameter name stops at whitespace, a parenthesis or a comparison character,
                // so "@P)" yields "@P" and a separate ")".
                while (end < input.Length && !char.IsWhiteSpace(input[end]) && input[end] != ')' && input[end] != '(' &&
                       input[end] is not ('<' or '=' or '>'))
                {
                    end++;
                }
                tokens.Add(input[pos..end]);
                pos = end;
                continue;
            }

            // Generic word (identifier, keyword, or numeric literal).
            var wordEnd = pos;
            // Word tokens also stop at '[', so "x[Col]" splits into "x" and a bracketed
            // identifier.
            while (wordEnd < input.Length && !char.IsWhiteSpace(input[wordEnd]) && input[wordEnd] != ')' &&
                   input[wordEnd] != '(' && input[wordEnd] is not ('<' or '=' or '>') && input[wordEnd] != '[')
            {
                wordEnd++;
            }
            tokens.Add(input[pos..wordEnd]);
            pos = wordEnd;
        }

        return tokens;
    }
}
