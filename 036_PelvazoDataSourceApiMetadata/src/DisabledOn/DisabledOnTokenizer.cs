/*
 * Splits condition text into DisabledOnTokens, the token kinds DisabledOnParser reads. The single
 * method builds a Superpower tokenizer from character, keyword, number, quoted-string and
 * identifier recognizers, then runs it over the given text.
 */
using System;
using Superpower;
using Superpower.Parsers;
using Superpower.Model;
using Superpower.Tokenizers;

namespace Pelvazo.DataSource.Api.Metadata.DisabledOn
{
    /// <summary>
    /// Turns condition text into tokens. Whitespace is dropped, and matches are tried in the order
    /// listed. A keyword counts only as a whole word, so a setting named "notify" is not read as
    /// "not" followed by "ify".
    /// </summary>
    public class DisabledOnTokenizer
    {
        public TokenList<DisabledOnTokens> Tokenize(string expression)
        {
            // A new tokenizer is built on every call. The keywords, True, False, HasFile and
            // HasGateway are listed before Identifier.CStyle, so those exact words become their
            // own tokens. Matching is case-sensitive, so "true" stays an identifier.
            var t = new TokenizerBuilder<DisabledOnTokens>()
                .Ignore(Span.WhiteSpace)
                .Match(Character.EqualTo('('), DisabledOnTokens.OpenParentheses)
                .Match(Character.EqualTo(')'), DisabledOnTokens.CloseParentheses)
                .Match(Character.EqualTo('['),DisabledOnTokens.OpenBracket)
                .Match(Character.EqualTo(']'),DisabledOnTokens.CloseBracket)
                .Match(Character.EqualTo(','),DisabledOnTokens.Comma)
                .Match(Span.EqualTo("=="),DisabledOnTokens.Equal)
                .Match(Span.EqualTo("!="),DisabledOnTokens.NotEqual)
                .Match(Span.EqualTo("not"),DisabledOnTokens.Not, requireDelimiters: true)
                .Match(Span.EqualTo("in"),DisabledOnTokens.In, requireDelimiters: true)
                .Match(Span.EqualTo("and"),DisabledOnTokens.And, requireDelimiters: true)
                .Match(Span.EqualTo("or"),DisabledOnTokens.Or, requireDelimiters: true)
                .Match(Span.EqualTo("True"),DisabledOnTokens.True, requireDelimiters: true)
                .Match(Span.EqualTo("False"),DisabledOnTokens.False, requireDelimiters: true). 
                Match(Span.EqualTo("."),DisabledOnTokens.Dot)
                .Match(Span.EqualTo("HasFile"),DisabledOnTokens.HasFile, requireDelimiters: true)
                .Match(Span.EqualTo("HasGateway"),DisabledOnTokens.HasGateway, requireDelimiters: true)
                .Match(Numerics.Integer, DisabledOnTokens.Integer)
                .Match(QuotedString.SqlStyle.Or(QuotedString.CStyle),DisabledOnTokens.String)
                .Match(Identifier.CStyle, DisabledOnTokens.Identifier, requireDelimiters: true)
                .Build();
            
            // Text that no recognizer matches makes Tokenize throw a ParseException instead of
            // returning a partial list.
            return t.Tokenize(expression);
        }
    }
    
    
}
