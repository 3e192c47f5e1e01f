/*
 * Turns MDX source text into parser tokens, one token per call to token. It reads the LexBuffer's
 * char array directly from ScanPosition and writes ScanPosition, StartPos and EndPos back, so the
 * next call resumes where this one stopped. Word tokens are found once, by reflection over
 * Pars.token, and kept in a case-insensitive table built when the type is initialized; a word not
 * in that table becomes STRING. Each call first skips blanks and comments, counting newlines into
 * the line number, then picks a branch by the first remaining character. On a lexing error the
 * buffer positions are updated before the exception is thrown, so they show where scanning
 * stopped.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using FSharp.Text.Lexing;

namespace Pelvazo.Mdx.Parser
{
    /// <summary>
    /// The MDX lexer the parser front (MdxParser.Compile) reads tokens from: one call, one token, positions kept in
    /// the LexBuffer. Keywords are the token kinds that carry their text (plus the nullary word tokens such as AND,
    /// FROM, WHERE), matched case-insensitively; other words are identifiers (STRING). Bracketed identifiers give
    /// BRACKETEDSTRING with the text between the brackets ("]]" stands for "]"), double-quoted strings give
    /// STRINGCONSTANT ("" stands for "), a single quote is a token of its own (SINGLEQUOTE: quoted expressions),
    /// '{' and '}' are LBRACK and RBRACK, '.' is SEPERATOR. "--" and "//" comment out the rest of the line, "/* */"
    /// a block. At the end of the text EOF is returned once, after which the buffer is past its end.
    /// </summary>
    internal static class Lex
    {
        /// <summary>Tags of the token kinds that are not words, though they carry text or stand for characters.</summary>
        private static readonly HashSet<string> NotKeywords = new HashSet<string>(StringComparer.Ordinal)
        {
            "EXPLANATION", "SEPERATEDSTRING", "NUMBER", "STRING", "BRACKETEDSTRING", "STRINGCONSTANT", "SINGLEQUOTE",
            "DOUBLEQUOTE", "ASTERISK", "NONALPHA", "EOF", "DIGIT", "USERNAME_BRACKETED", "DIMENSIONS_COUNT"
        };

        /// <summary>
        /// This field must stay below NotKeywords. Static initializers run in text order, and
        /// BuildKeywords reads NotKeywords, which would still be null if this field came first.
        /// </summary>
        private static readonly Dictionary<string, Func<string, Pars.token>> Keywords = BuildKeywords();

        /// <summary>Word tokens: the token type's NewX(string) makers and its nullary word cases (AND, FROM, ...).</summary>
        private static Dictionary<string, Func<string, Pars.token>> BuildKeywords()
        {
            // Keys compare without regard to case, so "from", "From" and "FROM" all find the same
            // entry.
            var keywords = new Dictionary<string, Func<string, Pars.token>>(StringComparer.OrdinalIgnoreCase);
            // The public static members of the token type include its case makers (NewX) for cases
            // that carry a value; the filter below keeps only the makers that take one string and
            // return a token.
            foreach (MethodInfo method in typeof(Pars.token).GetMethods(BindingFlags.Public | BindingFlags.Static))
            {
                ParameterInfo[] parameters = method.GetParameters();
                if (method.Name.StartsWith("New", StringComparison.Ordinal) && parameters.Length == 1
                    && parameters[0].ParameterType == typeof(string) && method.ReturnType == typeof(Pars.token))
                {
                    // Strips the "New" prefix, so a maker named NewFOO is stored under the key
                    // FOO.
                    string name = method.Name.Substring(3);
                    // The lambda captures the loop variable method. Since C# 5 each foreach
                    // iteration has its own variable, so each entry invokes its own maker, passing
                    // the word as it was written.
                    if (!NotKeywords.Contains(name))
                        keywords[name] = text => (Pars.token)method.Invoke(null, new object[] { text });
                }
            }
            // Nullary cases appear as static properties that return the shared case value. They
            // are stored after the makers, so if one name appeared as both, the nullary entry
            // would replace the maker.
            foreach (PropertyInfo property in typeof(Pars.token).GetProperties(BindingFlags.Public | BindingFlags.Static))
            {
                string name = property.Name;
                // IsWord keeps out names that contain digits or symbols, and it also keeps out the
                // character-named cases, which the switch in token produces instead.
                if (property.PropertyType == typeof(Pars.token) && !NotKeywords.Contains(name) && IsWord(name))
                {
                    // The value is read once here; every later match returns this same value and
                    // ignores the matched text.
                    var value = (Pars.token)property.GetValue(null);
                    keywords[name] = _ => value;
                }
            }
            return keywords;
        }

        /// <summary>
        /// Returns true for a non-empty name made only of letters and underscores that is not a
        /// character-named case. For example, "FROM" passes, "LPAREN" fails on IsSymbolName, and
        /// any name with a digit fails in the loop.
        /// </summary>
        private static bool IsWord(string name)
        {
            foreach (char c in name)
                if (!char.IsLetter(c) && c != '_')
                    return false;
            return name.Length > 0 && !IsSymbolName(name);
        }

        /// <summary>Nullary cases named after characters; they are matched as characters, not as words.</summary>
        private static bool IsSymbolName(string name) => Array.IndexOf(new[]
        {
            "COMMA", "LBRACK", "RBRACK", "LPAREN", "RPAREN", "SEPERATOR", "AMPERSAND", "DIV", "POW", "ADD", "MINUS",
            "PERCENT", "TILDA", "RANGE", "NOTEQUAL", "GREATEROREQUAL", "EQUAL", "LESSEROREQUAL", "GREATERTHAN",
            "LESSTHAN", "SEMICOLON"
        }, name) >= 0;

        /// <summary>
        /// Returns the next token. Scanning resumes at ScanPosition and the line data carries over
        /// from the previous token's EndPos, so each call depends on the positions the previous
        /// call left behind; the end of Buffer is treated as the end of input.
        /// </summary>
        public static Pars.token token(LexBuffer<char> lexbuf)
        {
            char[] text = lexbuf.Buffer;
            int pos = lexbuf.ScanPosition;
            Position at = lexbuf.EndPos;
            // Blanks and comments, keeping line numbers.
            while (pos < text.Length)
            {
                // A "--" or "//" comment stops before its '\n', which leaves the newline branch to
                // count the line on the next pass of the loop.
                char c = text[pos];
                if (c == '\n')
                {
                    pos++;
                    // The newline has already been consumed, so the new line begins at pos, and
                    // both its start and the current offset are set there.
                    at = new Position(at.pos_fname, at.pos_lnum + 1, pos, pos);
                }
                else if (char.IsWhiteSpace(c))
                {
                    pos++;
                }
                else if ((c == '-' || c == '/') && pos + 1 < text.Length && text[pos + 1] == c)
                {
                    while (pos < text.Length && text[pos] != '\n') pos++;
                }
                else if (c == '/' && pos + 1 < text.Length && text[pos + 1] == '*')
                {
                    pos += 2;
                    while (pos < text.Length && !(text[pos] == '*' && pos + 1 < text.Length && text[pos + 1] == '/'))
                    {
                        // Here pos still points at the '\n', so the next line begins at pos + 1.
                        if (text[pos] == '\n') at = new Position(at.pos_fname, at.pos_lnum + 1, pos + 1, pos + 1);
                        pos++;
                    }
                    if (pos >= text.Length) throw Error(lexbuf, at, pos, "unterminated comment");
                    pos += 2;
                }
                else break;
            }
            // The token's start keeps the current line data and takes pos as its offset. StartPos
            // is set before any branch can throw, so an unterminated string or identifier is
            // reported from where the token began.
            var start = new Position(at.pos_fname, at.pos_lnum, at.pos_bol, pos);
            lexbuf.StartPos = start;
            // Only blanks or comments remained, or the text was empty. The end position then
            // equals the start, and IsPastEndOfStream marks the buffer as finished.
            if (pos >= text.Length)
            {
                Finish(lexbuf, start, pos);
                lexbuf.IsPastEndOfStream = true;
                return Pars.token.EOF;
            }

            char ch = text[pos];
            // begin remembers the token's first character, so the number and word branches can cut
            // their text out as new string(text, begin, pos - begin).
            int begin = pos;
            Pars.token result;
            if (ch == '[')
            {
                // Collects the name without its brackets; "]]" adds one ']' and scanning
                // continues. For [a]]b] the token is BRACKETEDSTRING "a]b".
                var name = new StringBuilder();
                pos++;
                while (true)
                {
                    if (pos >= text.Length) throw Error(lexbuf, start, pos, "unterminated [identifier]");
                    if (text[pos] == ']')
                    {
                        if (pos + 1 < text.Length && text[pos + 1] == ']') { name.Append(']'); pos += 2; continue; }
                        pos++;
                        break;
                    }
                    name.Append(text[pos++]);
                }
                result = Pars.token.NewBRACKETEDSTRING(name.ToString());
            }
            else if (ch == '"')
            {
                // Collects the value without its quotes; a doubled quote adds one '"'. For "a""b"
                // the token is STRINGCONSTANT a"b.
                var value = new StringBuilder();
                pos++;
                while (true)
                {
                    if (pos >= text.Length) throw Error(lexbuf, start, pos, "unterminated string");
                    if (text[pos] == '"')
                    {
                        if (pos + 1 < text.Length && text[pos + 1] == '"') { value.Append('"'); pos += 2; continue; }
                        pos++;
                        break;
                    }
                    value.Append(text[pos++]);
                }
                result = Pars.token.NewSTRINGCONSTANT(value.ToString());
            }
            else if (char.IsDigit(ch) || (ch == '.' && pos + 1 < text.Length && char.IsDigit(text[pos + 1])))
            {
                while (pos < text.Length && char.IsDigit(text[pos])) pos++;
                // A fraction is taken only when a digit follows the dot. So "1.x" gives NUMBER "1"
                // followed by SEPERATOR, and for ".5" the digit loop consumes nothing and this
                // step takes all of ".5".
                if (pos + 1 < text.Length && text[pos] == '.' && char.IsDigit(text[pos + 1]))
                {
                    pos++;
                    while (pos < text.Length && char.IsDigit(text[pos])) pos++;
                }
                // The exponent is taken only when at least one digit follows the 'e' and its
                // optional sign. So "3.14e-2" is a single NUMBER, while in "2e" the NUMBER is "2"
                // and "e" starts a word.
                if (pos < text.Length && (text[pos] == 'e' || text[pos] == 'E'))
                {
                    int exponent = pos + 1;
                    if (exponent < text.Length && (text[exponent] == '+' || text[exponent] == '-')) exponent++;
                    if (exponent < text.Length && char.IsDigit(text[exponent]))
                    {
                        pos = exponent;
                        while (pos < text.Length && char.IsDigit(text[pos])) pos++;
                    }
                }
                // The token keeps the digits exactly as written; no conversion to a numeric value
                // happens here.
                result = Pars.token.NewNUMBER(new string(text, begin, pos - begin));
            }
            else if (char.IsLetter(ch) || ch == '_' || ch == '@' || ch == '$')
            {
                while (pos < text.Length && (char.IsLetterOrDigit(text[pos]) || text[pos] == '_' || text[pos] == '@' || text[pos] == '$')) pos++;
                // After the first character, a word may hold letters, digits, '_', '@' and '$'. A
                // word cannot start with a digit, because a leading digit is taken by the number
                // branch.
                string word = new string(text, begin, pos - begin);
                // Keyword makers receive the word as written, so its spelling is kept even though
                // the lookup ignores case; any other word becomes STRING.
                result = Keywords.TryGetValue(word, out Func<string, Pars.token> make) ? make(word) : Pars.token.NewSTRING(word);
            }
            else
            {
                // The first character is consumed before the switch. next peeks one character
                // further and is '\0' at the end of the text, which matches none of the
                // two-character cases.
                pos++;
                char next = pos < text.Length ? text[pos] : '\0';
                switch (ch)
                {
                    case ',': result = Pars.token.COMMA; break;
                    case '{': result = Pars.token.LBRACK; break;
                    case '}': result = Pars.token.RBRACK; break;
                    case '(': result = Pars.token.LPAREN; break;
                    case ')': result = Pars.token.RPAREN; break;
                    case '.': result = Pars.token.SEPERATOR; break;
                    case '&': result = Pars.token.AMPERSAND; break;
                    case '/': result = Pars.token.DIV; break;
                    case '^': result = Pars.token.POW; break;
                    case '+': result = Pars.token.ADD; break;
                    case '-': result = Pars.token.MINUS; break;
                    case '%': result = Pars.token.PERCENT; break;
                    case '~': result = Pars.token.TILDA; break;
                    case ':': result = Pars.token.RANGE; break;
                    case ';': result = Pars.token.SEMICOLON; break;
                    case '=': result = Pars.token.EQUAL; break;
                    // ASTERISK and SINGLEQUOTE are cases that carry text, so they are built from
                    // their character rather than taken as shared values.
                    case '*': result = Pars.token.NewASTERISK("*"); break;
                    case '\'': result = Pars.token.NewSINGLEQUOTE("'"); break;
                    // Longest match wins: "<>" gives NOTEQUAL, "<=" gives LESSEROREQUAL, and a
                    // lone '<' gives LESSTHAN. pos moves past the second character only when that
                    // character is used.
                    case '<':
                        if (next == '>') { pos++; result = Pars.token.NOTEQUAL; }
                        else if (next == '=') { pos++; result = Pars.token.LESSEROREQUAL; }
                        else result = Pars.token.LESSTHAN;
                        break;
                    case '>':
                        if (next == '=') { pos++; result = Pars.token.GREATEROREQUAL; }
                        else result = Pars.token.GREATERTHAN;
                        break;
                    // Any other character, such as '#', becomes NONALPHA holding that single
                    // character, so no character stops the lexer at this point.
                    default:
                        result = Pars.token.NewNONALPHA(ch.ToString());
                        break;
                }
            }
            Finish(lexbuf, start, pos);
            return result;
        }

        /// <summary>
        /// Records where the token ended. ScanPosition is where the next call resumes, and EndPos
        /// keeps the line data of start with pos as its offset.
        /// </summary>
        private static void Finish(LexBuffer<char> lexbuf, Position start, int pos)
        {
            lexbuf.ScanPosition = pos;
            lexbuf.EndPos = new Position(start.pos_fname, start.pos_lnum, start.pos_bol, pos);
        }

        /// <summary>
        /// Returns the exception rather than throwing it, so the caller writes throw at the point
        /// of failure; the buffer positions are updated first.
        /// </summary>
        private static Exception Error(LexBuffer<char> lexbuf, Position at, int pos, string message)
        {
            Finish(lexbuf, at, pos);
            return new Exception(message);
        }
    }
}
