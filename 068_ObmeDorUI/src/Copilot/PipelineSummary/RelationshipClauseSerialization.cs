/*
 * Converts relationship join conditions between a tree of clause-group state and a text form that
 * uses bracketed column names, quoted literals and @-prefixed parameters. Serialize walks the tree
 * recursively, joining each group's children with its logical keyword and wrapping nested groups
 * in parentheses. Parse works in two stages. Tokenize first splits the text into tokens. A
 * recursive-descent parser made of ParseGroup, ParseClause, ParseExpression and ParseOperator then
 * consumes those tokens. Each parse helper takes the token list and a start position and returns
 * its result with the next position, so no state is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Copilot;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.Relational;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Copilot.PipelineSummary;

/// <summary>
/// Serializes and deserializes relationship clause state to/from a human-readable,
/// LLM-friendly text format.
/// </summary>
/// <remarks>
/// Grammar (whitespace-insensitive, case-insensitive):
/// <code>
/// group     := clause (logicalOp group)*
/// clause    := ['NOT'] (groupExpression | expression operator expression | 'NOT' groupExpression)
/// groupExpr := '(' group ')'
/// expression := columnRef | '@paramName' | "'" escapedLiteral "'"
/// operator  := '=' | '&gt;' | '&gt;=' | '&lt;' | '&lt;=' | 'CONTAINS' | 'STARTS WITH' | 'ENDS WITH'
///            | 'IS NULL' | 'IS NOT NULL' | 'HAS VALUE' | 'IS EMPTY' | 'IN'
/// logicalOp := 'AND' | 'OR'
/// </code>
/// Column references are bracket-quoted: [ColumnName]
/// String literals are single-quote-quoted with internal single quotes doubled: 'it''s'
/// Parameter references are prefixed with @: @ParameterName
/// </remarks>
public static class RelationshipClauseSerialization
{
    #region Serialization

    /// <summary>
    /// Serializes a clause group state to a human-readable text string.
    /// </summary>
    /// <param name="clauseGroup">The clause group state to serialize.</param>
    /// <returns>The serialized text representation.</returns>
    public static string Serialize(IClauseGroupState<IRelationshipClauseState> clauseGroup)
    {
        // A group with no children becomes an empty string, and Parse turns blank text back into
        // an empty AND group, so an empty condition round-trips.
        if (!clauseGroup.Children.Any())
            return string.Empty;

        // For example, two clauses under an Or group give "[A] = [B] OR [C] = [D]". A child group
        // is wrapped in parentheses by SerializedRelationshipNode, which keeps a mixed AND/OR tree
        // readable by ParseGroup.
        return clauseGroup.Children
            .Select(SerializedRelationshipNode)
            .Join($" {clauseGroup.LogicalOperator.ToString().ToUpperInvariant()} ");
    }

    private static string SerializedRelationshipNode(IClauseNodeState<IRelationshipClauseState> node) =>
        node.Match(
            clause: clause => SerializedRelationshipClause(clause),
            group: group => "(" + Serialize(group) + ")");

    private static string SerializedRelationshipClause(IRelationshipClauseState clause)
    {
        // An absent side becomes an empty string. Column names are bracketed with any ']' doubled,
        // and literals are quoted with any "'" doubled, so it's is written as 'it''s'.
        var fkSide = clause.ForeignKeyExpression?.Match(
            column: c => c.Column.DatabaseName.Safe(d => $"[{d.Value.EscapeByDoubling("]")}]"),
            literal: lit => $"'{lit.Value.EscapeByDoubling("'")}'",
            parameter: param => $"@{param.Name.Value}"
        ) ?? string.Empty;

        var pkSide = clause.PrimaryKeyExpressionState?.Match(
            column: c => c.Column.DatabaseName.Safe(d => $"[{d.Value.EscapeByDoubling("]")}]"),
            literal: lit => $"'{lit.Value.EscapeByDoubling("'")}'",
            parameter: param => $"@{param.Name.Value}"
        ) ?? string.Empty;

        // Unary operators print a single operand. The foreign-key side is used when it is present,
        // otherwise the primary-key side, so a clause with only the primary key [Code] and IsNull
        // prints "[Code] IS NULL".
        var condition = fkSide.NullIfEmpty() ?? pkSide;

        // Binary operators always print both sides, even when one is empty. A missing primary key
        // therefore gives "[A] = ", which ParseClause reads back with a null primary-key side.
        var operatorStr = clause.Operator switch
        {
            OperatorType.Equal => $"{fkSide} = {pkSide}",
            OperatorType.GreaterThan => $"{fkSide} > {pkSide}",
            OperatorType.GreaterThanOrEqual => $"{fkSide} >= {pkSide}",
            OperatorType.LessThan => $"{fkSide} < {pkSide}",
            OperatorType.LessThanOrEqual => $"{fkSide} <= {pkSide}",
            OperatorType.Contains => $"{fkSide} CONTAINS {pkSide}",
            OperatorType.StartsWith => $"{fkSide} STARTS WITH {pkSide}",
            OperatorType.EndsWith => $"{fkSide} ENDS WITH {pkSide}",
            OperatorType.IsNull => $"{condition} IS NULL",
            OperatorType.IsNotNull => $"{condition} IS NOT NULL",
            OperatorType.IsEmpty => $"{condition} IS EMPTY",
            OperatorType.In => $"{fkSide} IN {pkSide}",
            OperatorType.HasValue => $"{condition} HAS VALUE",
            _ => throw new ArgumentOutOfRangeException()
        };

        // Negation is always written with parentheses so that ParseClause's NOT ( branch reads the
        // whole clause back as one negated clause.
        return clause.Not ? $"NOT ({operatorStr})" : operatorStr;
    }

    #endregion

    #region Deserialization

    /// <summary>
    /// Parses a human-readable text string into a clause group state.
    /// </summary>
    /// <param name="joinCondition">The serialized text to parse.</param>
    /// <returns>The parsed clause group state.</returns>
    public static IClauseGroupState<IRelationshipClauseState> Parse(string joinCondition)
    {
        // Null, empty or whitespace-only input yields an empty AND group with a fresh id, matching
        // Serialize's output for an empty group.
        if (string.IsNullOrWhiteSpace(joinCondition))
        {
            return new ClauseGroupState<IRelationshipClauseState>(
                Guid.NewGuid(),
                [],
                LogicalOperator.And);
        }

        var tokens = Tokenize(joinCondition);
        // Parsing starts at token 0. The top-level group ends at the end of the tokens or at a
        // ')', and the returned position is not used.
        var (group, _) = ParseGroup(tokens, 0);

        // A top-level group that is not an AND group is wrapped as the only child of an AND group.
        if (group.LogicalOperator != LogicalOperator.And)
        {
            group = new ClauseGroupState<IRelationshipClauseState>(
                Guid.NewGuid(),
                [group],
                LogicalOperator.And);
        }

        return group;
    }

    private static (ClauseGroupState<IRelationshipClauseState> Group, int NextPos) ParseGroup(
        List<string> tokens, int pos)
    {
        var children = new List<IClauseNodeState<IRelationshipClauseState>>();
        // A group that contains no AND or OR keyword, such as a single clause, keeps this default.
        var logicalOperator = LogicalOperator.And;

        while (pos < tokens.Count)
        {
            var token = tokens[pos];

            if (token == ")")
            {
                // End of this group
                pos++;
                break;
            }

            // The group takes whichever keyword appears last. For example, "[A] = [B] AND [C] =
            // [D] OR [E] = [F]" becomes one OR group with three clauses. Mixed operators survive
            // only through explicit parentheses, which is how Serialize writes them.
            if (token is "AND" or "OR")
            {
                logicalOperator = tokens[pos] == "OR" ? LogicalOperator.Or : LogicalOperator.And;
                pos++;
                continue;
            }

            if (tokens[pos] == "(")
            {
                // Nested group
                pos++;
                // The recursive call consumes the matching ')', so this loop resumes just after
                // the nested group.
                var (nested, nextPos) = ParseGroup(tokens, pos);
                children.Add(nested);
                pos = nextPos;
                continue;
            }

            // Parse a clause: [NOT] expr operator expr
            var (clause, newPos) = ParseClause(tokens, pos);
            children.Add(clause);
            pos = newPos;
        }

        return (new ClauseGroupState<IRelationshipClauseState>(
            Guid.NewGuid(),
            children,
            logicalOperator), pos);
    }

    private static (IRelationshipClauseState Clause, int NextPos) ParseClause(
        List<string> tokens, int pos)
    {
        var negated = false;

        // A NOT that is not followed by '(' only sets the negated flag and falls through to plain
        // clause parsing, so "NOT [A] = [B]" and "NOT ([A] = [B])" produce the same state.
        if (pos < tokens.Count && tokens[pos] == "NOT")
        {
            negated = true;
            pos++;

            // NOT (expression operator expression)
            if (pos < tokens.Count && tokens[pos] == "(")
            {
                pos++; // skip (
                var (clause, nextPos) = ParseClause(tokens, pos);
                // The inner clause is parsed starting just after '(' and is then marked negated,
                // whatever flag the inner parse itself set.
                clause.Not = true;
                // The closing parenthesis is consumed only if present. A missing ")" at the end of
                // the input is tolerated; any other token there means the parentheses hold more
                // than the one clause NOT covers.
                if (nextPos < tokens.Count && tokens[nextPos] == ")")
                    nextPos++;
                else if (nextPos < tokens.Count)
                    throw new InvalidToolUsageException($"NOT applies to a single clause in a join condition; '{tokens[nextPos]}' follows the clause inside NOT ( ).");
                return (clause, nextPos);
            }
        }

        // Parse FK side expression
        IFlexibleRelationshipForeignKeyClauseExpression? fkExpr = null;
        // The left operand is skipped when the clause begins directly with an operator, so "IS
        // NULL" alone leaves the foreign-key side null. Any lone operand written before a unary
        // operator always lands on the foreign-key side. A column's id and database name are both
        // built from the same stripped name.
        if (pos < tokens.Count && !IsOperatorToken(tokens, pos))
        {
            (fkExpr, pos) = ParseExpression<IFlexibleRelationshipForeignKeyClauseExpression>(
                tokens, pos,
                col => new FlexibleRelationshipForeignKeyColumnClauseExpression(
                    new LocalColumnReference(
                        new ColumnId(col),
                        null,
                        new DatabaseName(col))),
                lit => new FlexibleRelationshipForeignKeyLiteralClauseExpression(lit),
                param => new FlexibleRelationshipForeignKeyParameterClauseExpression(
                    new ParameterName(param)));
        }

        // Parse operator
        var (op, opPos) = ParseOperator(tokens, pos);

        // Parse PK side expression (may be null for IS NULL, IS EMPTY, IS NOT NULL, HAS VALUE)
        IFlexibleRelationshipPrimaryKeyClauseExpressionState? pkExpr = null;
        int nextPos2 = opPos;
        // Unary operators take no right operand; the tokens after them are left for ParseGroup to
        // read as a keyword, a group or the next clause.
        if (op is not OperatorType.IsNull and not OperatorType.IsNotNull and not OperatorType.HasValue
            and not OperatorType.IsEmpty)
        {
            // A right operand is read only when the next token can start one. End of input, ')',
            // AND or OR leave the primary-key side null.
            if (opPos < tokens.Count && !IsGroupOrLogicalToken(tokens[opPos]))
            {
                (pkExpr, nextPos2) = ParseExpression<IFlexibleRelationshipPrimaryKeyClauseExpressionState>(
                    tokens, opPos,
                    col => new FlexibleRelationshipPrimaryKeyColumnClauseExpressionState(
                        new ColumnReferenceState(
                            new ColumnId(col),
                            null,
                            new DatabaseName(col))),
                    lit => new FlexibleRelationshipPrimaryKeyLiteralClauseExpressionState(lit),
                    param => new FlexibleRelationshipPrimaryKeyParameterClauseExpressionState(
                        new ParameterName(param)));
            }
        }

        // Every parsed clause gets a new id, so ids are not kept across a serialize-then-parse
        // round trip.
        var clauseState = new RelationshipClauseState(Guid.NewGuid())
        {
            Not = negated,
            Operator = op,
            ForeignKeyExpression = fkExpr,
            PrimaryKeyExpressionState = pkExpr
        };

        return (clauseState, nextPos2);
    }

    /// <summary>
    /// Decides only whether a left operand is present. Two-word operators are recognised by peeking
    /// at the following token. For IS, only the second word is checked here, and ParseOperator
    /// confirms a trailing NULL.
    /// </summary>
    private static bool IsOperatorToken(List<string> tokens, int pos)
    {
        var t = tokens[pos];
        // Keywords are compared exactly as the tokenizer produced them, in upper case.
        return t is ">=" or "<=" or "=" or ">" or "<" or "CONTAINS" or "IN"
               || t == "IS" && pos + 1 < tokens.Count && tokens[pos + 1] is "NULL" or "NOT" or "EMPTY"
               || t == "HAS" && pos + 1 < tokens.Count && tokens[pos + 1] == "VALUE"
               || t == "STARTS" && pos + 1 < tokens.Count && tokens[pos + 1] == "WITH"
               || t == "ENDS" && pos + 1 < tokens.Count && tokens[pos + 1] == "WITH";
    }

    /// <summary>
    /// These tokens end a clause, so none of them can be taken as a right-hand operand.
    /// </summary>
    private static bool IsGroupOrLogicalToken(string token) =>
        token == ")" || token == "AND" || token == "OR";

    /// <summary>
    /// Chooses one factory from the shape of the token, passes it the text with its marker
    /// characters stripped, and consumes exactly one token.
    /// </summary>
    private static (T Expression, int NextPos) ParseExpression<T>(
        List<string> tokens, int pos,
        Func<string, T> columnFactory,
        Func<string, T> literalFactory,
        Func<string, T> parameterFactory)
    {
        if (pos >= tokens.Count)
            throw new InvalidToolUsageException("Unexpected end of join condition expression.");

        var token = tokens[pos];

        if (token.StartsWith("@"))
        {
            // Parameter — strip the @ prefix
            return (parameterFactory(token[1..]), pos + 1);
        }

        // For example, the token 'it''s' becomes the literal value it's.
        if (token.StartsWith("'") && token.EndsWith("'"))
        {
            // String literal — strip quotes and unescape
            var value = token[1..^1].Replace("''", "'");
            return (literalFactory(value), pos + 1);
        }

        // Assume column name — strip optional bracket quotes
        var columnName = token.StartsWith("[") && token.EndsWith("]") ? token[1..^1] : token;
        // Any other token is taken as a column name, whether it is bracketed like [Order Id],
        // which gives Order Id, or bare like CustomerId.
        return (columnFactory(columnName), pos + 1);
    }

    /// <summary>
    /// Returns the position after the operator, which spans one, two or three tokens depending on
    /// the keyword.
    /// </summary>
    private static (OperatorType Op, int NextPos) ParseOperator(List<string> tokens, int pos)
    {
        if (pos >= tokens.Count)
            throw new InvalidToolUsageException("Unexpected end of join condition: expected operator.");

        var token = tokens[pos];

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
            // The when guards require the second word, so STARTS without WITH falls through to the
            // default case and throws.
            case "STARTS" when pos + 1 < tokens.Count && tokens[pos + 1] == "WITH":
                return (OperatorType.StartsWith, pos + 2);
            case "ENDS" when pos + 1 < tokens.Count && tokens[pos + 1] == "WITH":
                return (OperatorType.EndsWith, pos + 2);
            case "IN":
                return (OperatorType.In, pos + 1);
            case "HAS" when pos + 1 < tokens.Count && tokens[pos + 1] == "VALUE":
                return (OperatorType.HasValue, pos + 2);
            // The IS cases are tried in order. IS NOT NULL needs three tokens and advances the
            // position by 3.
            case "IS" when pos + 1 < tokens.Count && tokens[pos + 1] == "EMPTY":
                return (OperatorType.IsEmpty, pos + 2);
            case "IS" when pos + 1 < tokens.Count && tokens[pos + 1] == "NULL":
                return (OperatorType.IsNull, pos + 2);
            case "IS" when pos + 2 < tokens.Count && tokens[pos + 1] == "NOT" && tokens[pos + 2] == "NULL":
                return (OperatorType.IsNotNull, pos + 3);
            default:
                throw new InvalidToolUsageException(
                    $"Unrecognized operator in join condition: '{token}'");
        }
    }

    #endregion

    #region Tokenizer

    /// <summary>
    /// Every branch below consumes at least one character, so the scan always reaches the end of
    /// the input.
    /// </summary>
    private static List<string> Tokenize(string input)
    {
        var tokens = new List<string>();
        var pos = 0;

        while (pos < input.Length)
        {
            // Skip whitespace
            if (char.IsWhiteSpace(input[pos]))
            {
                pos++;
                continue;
            }

            // Parenthesis
            if (input[pos] is '(' or ')')
            {
                tokens.Add(input[pos].ToString());
                pos++;
                continue;
            }

            // Bracket-quoted column name: [ColumnName]
            if (input[pos] == '[')
            {
                // The token keeps its brackets. If there is no closing ']', the token runs to the
                // end of the input.
                var end = input.IndexOf(']', pos + 1);
                if (end == -1) end = input.Length - 1;
                tokens.Add(input[pos..(end + 1)]);
                pos = end + 1;
                continue;
            }

            // String literal: '...'
            if (input[pos] == '\'')
            {
                // Doubled quotes stay in the token and are unescaped later in ParseExpression. An
                // unterminated literal runs to the end of the input.
                var end = pos + 1;
                while (end < input.Length)
                {
                    if (input[end] == '\'' && end + 1 < input.Length && input[end + 1] == '\'')
                    {
                        end += 2; // doubled quote = escaped quote
                    }
                    else if (input[end] == '\'')
                    {
                        end++; // closing quote
                        break;
                    }
                    else
                    {
                        end++;
                    }
                }
                tokens.Add(input[pos..end]);
                pos = end;
                continue;
            }

            // Operators (single-character or two-character)
            if (input[pos] is '<' or '>' or '=')
            {
                // "<=" and ">=" become single tokens, while "< =" written with a space stays as
                // two tokens.
                if (pos + 1 < input.Length && input[pos + 1] == '=')
                {
                    tokens.Add(input[pos..(pos + 2)]);
                    pos += 2;
                }
                else
                {
                    tokens.Add(input[pos].ToString());
                    pos++;
                }
                continue;
            }

            // Parameter: @paramName (terminated by whitespace or special char or operator)
            if (input[pos] == '@')
            {
                var end = pos + 1;
                // Stops at whitespace, parentheses and comparison characters, so "@p=[A]" splits
                // into "@p", "=" and "[A]".
                while (end < input.Length && !char.IsWhiteSpace(input[end])
                       && input[end] != ')' && input[end] != '(' && input[end] is not ('<' or '=' or '>'))
                    end++;
                tokens.Add(input[pos..end]);
                pos = end;
                continue;
            }

            // Identifier or keyword: up to whitespace, parenthesis or operator
            {
                var end = pos;
                // Produces keywords and bare names, so "IS NOT NULL" becomes three tokens. The
                // token is never empty, because the characters that stop the loop are all handled
                // by the earlier branches.
                while (end < input.Length && !char.IsWhiteSpace(input[end])
                       && input[end] != ')' && input[end] != '(' && input[end] is not ('<' or '=' or '>'))
                    end++;
                tokens.Add(input[pos..end]);
                pos = end;
                continue;
            }
        }

        return tokens;
    }

    #endregion
}
