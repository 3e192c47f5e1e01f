/*
 * Builds a Superpower grammar that turns a DisabledOnTokens list into a DisabledOnConditionAst
 * tree. Precedence runs from or (loosest) through and, prefix not and a single comparison, down to
 * atoms. Atoms are parenthesised or bracketed sub-expressions, setting identifiers, literals, and
 * the HasFile and HasGateway markers. Parentheses and array elements call back into the top level,
 * so nesting is unlimited. Each parser is a static property rebuilt on every access.
 */
using System;
using System.Linq;
using OneOf;
using Superpower;
using Superpower.Parsers;

namespace Pelvazo.DataSource.Api.Metadata.DisabledOn
{
    public class DisabledOnParser
    {

        /// <summary>
        /// Exposes the top (or) level as the parser for a whole condition.
        /// </summary>
        public TokenListParser<DisabledOnTokens,DisabledOnConditionAst> ParseExpression => ParseExpr;

        private static TokenListParser<DisabledOnTokens,DisabledOnConditionAst> ParseExpr => OrExpressionParser;
        
        /// <summary>
        /// Left fold: "a or b or c" yields OrCondition(OrCondition(a, b), c). With no 'or' the
        /// and-level result is returned unchanged.
        /// </summary>
        private static TokenListParser<DisabledOnTokens, DisabledOnConditionAst> OrExpressionParser =>
            from first in AndExpressionParser
            from rest in Token.EqualTo(DisabledOnTokens.Or)
                .SelectMany(_ => AndExpressionParser, (_, b) => b).Many()
            select rest.Aggregate(first, DisabledOnConditionAst.OrCondition);
        
        
        /// <summary>
        /// Operands come from the not level, so "a or b and c" groups as a or (b and c).
        /// </summary>
        private static TokenListParser<DisabledOnTokens,DisabledOnConditionAst> AndExpressionParser =>
            from first in NotExpressionParser
            from rest in Token.EqualTo(DisabledOnTokens.And)
                .SelectMany(_ => NotExpressionParser, (_, b) => b).Many()
            select rest.Aggregate(first, DisabledOnConditionAst.AndCondition);

        /// <summary>
        /// Parse.Ref delays building the inner parser until it runs, so the property can refer to
        /// itself without endless recursion. "not x in [1]" gives the same tree as "x not in [1]".
        /// Without a leading 'not', the comparison is tried.
        /// </summary>
        private static TokenListParser<DisabledOnTokens, DisabledOnConditionAst> NotExpressionParser =>
            Parse.Ref(() =>
                Token.EqualTo(DisabledOnTokens.Not)
                    .SelectMany(_ => NotExpressionParser, (_, b) => DisabledOnConditionAst.NotCondition(b))
            ).Or(ComparisonParser);
        
        private static TokenListParser<DisabledOnTokens, DisabledOnConditionAst> ComparisonParser =>
            from a in AtomParser
            from rest in CompOperator.SelectMany(_ => AtomParser, (cmp,b)=>(cmp,b)).Many()
            select BuildComparison(a, rest);

        /// <summary>
        /// "a == b == c" reaches here with two pairs and throws. With no pair the lone atom is the
        /// result, so a bare setting or HasFile stands as a condition.
        /// </summary>
        private static DisabledOnConditionAst BuildComparison(DisabledOnConditionAst first,
            (CompOperators,DisabledOnConditionAst)[] rest)
        {
            if (rest.Length > 1)
            {
                throw new NotSupportedException();
            }
            if (rest.Length == 0)
            {
                return first;
            }

            var c = rest[0];

            switch (c.Item1)
            {
                case  CompOperators.Equal:
                    return DisabledOnConditionAst.EqualCondition(first, c.Item2);
                case CompOperators.NotEqual:
                    // "x != 5" becomes NotCondition(EqualCondition(x, 5)); not in wraps
                    // InCondition the same way.
                    return DisabledOnConditionAst.NotCondition(DisabledOnConditionAst.EqualCondition(first, c.Item2));
                case  CompOperators.In:
                    return DisabledOnConditionAst.InCondition(first, c.Item2);
                case CompOperators.NotIn:
                    return DisabledOnConditionAst.NotCondition(DisabledOnConditionAst.InCondition(first, c.Item2));
                default:
                    throw new ArgumentOutOfRangeException();
            }
                      
           
        }
        
        /// <summary>
        /// 'not' directly followed by 'in' is read as one NotIn operator.
        /// </summary>
        private static TokenListParser<DisabledOnTokens,CompOperators> CompOperator =>
            Token.EqualTo(DisabledOnTokens.Equal).Select(_ => CompOperators.Equal)
                .Or(Token.EqualTo(DisabledOnTokens.NotEqual).Select(_ => CompOperators.NotEqual))
            .Or(Token.EqualTo(DisabledOnTokens.Not)
                .SelectMany(not => Token.EqualTo(DisabledOnTokens.In), (@not, @in) => CompOperators.NotIn))
            .Or(Token.EqualTo(DisabledOnTokens.In).Select(_ => CompOperators.In));


        private static TokenListParser<DisabledOnTokens,DisabledOnConditionAst> HasFile =>
            Token.EqualTo(DisabledOnTokens.HasFile).Select(_ => DisabledOnConditionAst.HasFileCondition());

        
        private static TokenListParser<DisabledOnTokens,DisabledOnConditionAst> HasGateway =>
            Token.EqualTo(DisabledOnTokens.HasGateway).Select(_ => DisabledOnConditionAst.HasGatewayCondition());
        
        
        /// <summary>
        /// Each alternative starts with a different token kind.
        /// </summary>
        private static TokenListParser<DisabledOnTokens,DisabledOnConditionAst> AtomParser =>
            Parentheses.Or(ArrayValues).Or(IdentifierParser).Or(LiteralParser).Or(HasFile).Or(HasGateway);


        private static TokenListParser<DisabledOnTokens,DisabledOnConditionAst> Parentheses =>
            from openParam in Token.EqualTo(DisabledOnTokens.OpenParentheses)
            from expression in ParseExpr
            from closeParam in Token.EqualTo(DisabledOnTokens.CloseParentheses)
            select expression;
        
        
        /// <summary>
        /// Each wraps the converted long, bool or string in LiteralValueOperand.
        /// </summary>
        private static TokenListParser<DisabledOnTokens,DisabledOnConditionAst> LiteralParser =>
            IntegerParser.Select(i=>DisabledOnConditionAst.LiteralValueOperand(i))
                .Or(BooleanParser.Select(i=>DisabledOnConditionAst.LiteralValueOperand(i)))
                .Or(StringParser.Select(i=>DisabledOnConditionAst.LiteralValueOperand(i)));

        private static TokenListParser<DisabledOnTokens,DisabledOnConditionAst> IdentifierParser =>
            Token.EqualTo(DisabledOnTokens.Identifier).Apply(Identifier.CStyle).Select(i=> DisabledOnConditionAst.Setting(i.ToStringValue()));
        
        private static TokenListParser<DisabledOnTokens,long> IntegerParser =>
            Token.EqualTo(DisabledOnTokens.Integer).Apply(Numerics.IntegerInt64);
        
        private static TokenListParser<DisabledOnTokens,bool> BooleanParser =>
            Token.EqualTo(DisabledOnTokens.True).Select(_=>true)
                .Or(Token.EqualTo(DisabledOnTokens.False).Select(_=> false));
        
        /// <summary>
        /// Applying the quoted-string parsers strips the quotes and resolves escapes, so 'abc' and
        /// "abc" both yield abc.
        /// </summary>
        private static TokenListParser<DisabledOnTokens,string> StringParser =>
            Token.EqualTo(DisabledOnTokens.String).Apply(QuotedString.SqlStyle.Or(QuotedString.CStyle));
        

        /// <summary>
        /// Elements are full expressions separated by commas and ended by ']', e.g. [1, 'a', x].
        /// </summary>
        private static TokenListParser<DisabledOnTokens,DisabledOnConditionAst> ArrayValues =>
            from begin in Token.EqualTo(DisabledOnTokens.OpenBracket)
            from values in ParseExpr.ManyDelimitedBy(Token.EqualTo(DisabledOnTokens.Comma),
                Token.EqualTo(DisabledOnTokens.CloseBracket))
            select DisabledOnConditionAst.ArrayLiteral(values.ToArray());

      
    }
}
