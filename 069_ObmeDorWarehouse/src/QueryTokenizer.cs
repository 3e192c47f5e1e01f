/*
 * Splits SQL text into four token kinds: runs of plain text, @ parameters, [bracketed] identifiers
 * and 'quoted' strings. Plain text stops only at @, ' and [, the characters that start the other
 * kinds. The identifier and string parsers return their content with doubled closing characters
 * collapsed, and QueryParser escapes them again.
 */
using System.Linq;
using Superpower;
using Superpower.Model;
using Superpower.Parsers;
using Superpower.Tokenizers;

#pragma warning disable CS0419
namespace ObmeDor.Warehouse
{
    public static class QueryTokenizer
    {
        public static readonly TextParser<string> Parameter = Character
            .EqualTo('@')
            .AtLeastOnce()
            .SelectMany(paramStart => Character.LetterOrDigit
                .Or(Character.EqualTo('_'))
                .Many(), (paramStart, paramChars) => new string(paramStart) + new string(paramChars));

        public static readonly TextParser<string> QueryText;

        static QueryTokenizer()
        {
            var notParameterOrQuoted = Character.ExceptIn('@', '\'', '[');
            QueryText = notParameterOrQuoted.SelectMany(start => notParameterOrQuoted.Many(),
                (start, queryChars) => start + new string(queryChars));

            // Try lets a single ] fall through so that it closes the identifier; newlines and any
            // other characters are accepted inside.
            var IdentifierCharsInBracket = Span.EqualTo("]]").Value(']')
                .Try()
                .Or(Character.ExceptIn(']'));

            Identifier = Character.EqualTo('[')
                .IgnoreThen(IdentifierCharsInBracket.Many())
                .Then(s => Character.EqualTo(']').Value(new string(s)));

            var EscapedCharsWithNewLinesInQuotes = Span.EqualTo("''").Value('\'')
                .Try()
                .Or(Character.ExceptIn('\''));

            // An unclosed quote or bracket matches no rule, so tokenizing fails.
            SqlEscapedStringWithNewLines = Character.EqualTo('\'')
                .IgnoreThen(EscapedCharsWithNewLinesInQuotes.Many())
                .Then(s => Character.EqualTo('\'').Value(new string(s)));

            // Parameter's field initializer has already run when the static constructor executes,
            // so all four parsers are set here.
            Instance = new TokenizerBuilder<QueryToken>()
                .Match(QueryText, QueryToken.QueryText)
                .Match(Parameter, QueryToken.Parameter)
                .Match(Identifier, QueryToken.Identifier)
                .Match(SqlEscapedStringWithNewLines, QueryToken.EscapedString)
                .Build();
        }

        public static readonly TextParser<string> SqlEscapedStringWithNewLines;
        public static readonly TextParser<string> Identifier;

        public static Tokenizer<QueryToken> Instance { get; }
    }
}
