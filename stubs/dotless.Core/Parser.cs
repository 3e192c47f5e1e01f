// Stand-in for dotless (assembly dotless.Core): the parser turns LESS source into blocks of statements
// (rulesets, at-rule blocks, mixin definitions and calls, variables, declarations, @import); @import is
// decided by the Importer. Comments are dropped.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using dotless.Core.Exceptions;
using dotless.Core.Importers;

namespace dotless.Core.Parser
{
    public class Parser
    {
        public IImporter Importer { get; set; } = new Importer();

        string _text;
        int _pos;

        /// <summary>
        /// The parse result here is a flat list of the stub's own statements, whereas dotless's
        /// public Parse returns a Ruleset tree.
        /// </summary>
        internal List<Statement> Parse(string source, string fileName)
        {
            _text = StripComments(source.Replace("\r\n", "\n"));
            _pos = 0;
            var block = ParseBlock();
            if (_pos < _text.Length)
                throw Error("Unexpected '}'");
            return block;
        }

        internal int LineAt(int index)
        {
            var line = 1;
            for (var i = 0; i < index && i < _text.Length; i++)
                if (_text[i] == '\n') line++;
            return line;
        }

        ParserException Error(string message) => new($"{message} on line {LineAt(_pos)}");

        static string StripComments(string s)
        {
            var sb = new StringBuilder(s.Length);
            for (var i = 0; i < s.Length; i++)
            {
                var c = s[i];
                if (c is '"' or '\'')
                {
                    var end = i + 1;
                    while (end < s.Length && s[end] != c && s[end] != '\n') end += s[end] == '\\' ? 2 : 1;
                    end = System.Math.Min(end, s.Length - 1);
                    sb.Append(s, i, end - i + 1);
                    i = end;
                }
                else if (c == '/' && i + 1 < s.Length && s[i + 1] == '*')
                {
                    var end = s.IndexOf("*/", i + 2, System.StringComparison.Ordinal);
                    i = end < 0 ? s.Length : end + 1;
                }
                else if (c == '/' && i + 1 < s.Length && s[i + 1] == '/' && (i == 0 || s[i - 1] != ':') && !InUrl(sb))
                {
                    while (i < s.Length && s[i] != '\n') i++;
                    sb.Append('\n');
                }
                else sb.Append(c);
            }
            return sb.ToString();
        }

        static bool InUrl(StringBuilder sb)
        {
            var text = sb.ToString();
            var open = text.LastIndexOf("url(", System.StringComparison.OrdinalIgnoreCase);
            return open >= 0 && text.IndexOf(')', open) < 0;
        }

        static readonly Regex MixinDefinition = new(@"^([.#][\w-]+)\s*\((.*)\)\s*$", RegexOptions.Singleline);
        static readonly Regex MixinCall = new(@"^([.#][\w-]+)\s*(\((.*)\))?\s*(!important)?$", RegexOptions.Singleline);
        static readonly Regex VariableDeclaration = new(@"^@([\w-]+)\s*:(.*)$", RegexOptions.Singleline);

        List<Statement> ParseBlock()
        {
            var statements = new List<Statement>();
            while (true)
            {
                while (_pos < _text.Length && char.IsWhiteSpace(_text[_pos])) _pos++;
                if (_pos >= _text.Length || _text[_pos] == '}') return statements;
                var start = _pos;
                var chunk = ReadChunk();
                var line = LineAt(start);
                var stop = _pos < _text.Length ? _text[_pos] : '\0';
                if (stop == '{')
                {
                    _pos++;
                    var children = ParseBlock();
                    if (_pos >= _text.Length) throw Error("Missing closing '}'");
                    _pos++;
                    var prelude = chunk.Trim();
                    Match m;
                    // A mixin definition matches only as name(params) with nothing after the
                    // closing parenthesis, so a guarded definition ending in "when (...)" becomes
                    // a plain ruleset here, whereas dotless supports mixin guards.
                    if (prelude.StartsWith("@"))
                        statements.Add(new DirectiveBlock(prelude, children, line));
                    else if ((m = MixinDefinition.Match(prelude)).Success)
                        statements.Add(new MixinDefinitionStatement(m.Groups[1].Value, SplitArgs(m.Groups[2].Value), children, line));
                    else
                        statements.Add(new RulesetStatement(SplitTopLevel(prelude, ','), children, line));
                    continue;
                }
                if (stop == ';') _pos++;
                var text = chunk.Trim();
                if (text.Length == 0) continue;
                var statement = ParseStatement(text, line);
                if (statement != null) statements.Add(statement);
            }
        }

        Statement ParseStatement(string text, int line)
        {
            Match m;
            if (text.StartsWith("@import", System.StringComparison.OrdinalIgnoreCase))
            {
                var rest = text.Substring(7).Trim();
                var import = new Tree.Import(rest, null);
                // Every importer result other than ImportNothing keeps the @import text as
                // written, whereas dotless inlines the parsed content of an imported LESS file.
                return Importer.Import(import) == ImportAction.ImportNothing ? null : new RawStatement(import.ToCss(null), line);
            }
            if (text.StartsWith("@charset", System.StringComparison.OrdinalIgnoreCase))
                return new RawStatement(text + ";", line);
            if ((m = VariableDeclaration.Match(text)).Success)
                return new VariableStatement(m.Groups[1].Value, m.Groups[2].Value.Trim(), line);
            if ((m = MixinCall.Match(text)).Success)
                return new MixinCallStatement(m.Groups[1].Value, m.Groups[2].Success ? SplitArgs(m.Groups[3].Value) : new List<string>(), m.Groups[4].Success, line);
            var colon = text.IndexOf(':');
            if (colon <= 0)
                throw new ParserException($"Syntax error: '{text}' on line {line}");
            return new DeclarationStatement(text.Substring(0, colon).Trim(), text.Substring(colon + 1).Trim(), line);
        }

        /// <summary>Reads up to the next '{', ';' or '}' outside strings and parentheses.</summary>
        string ReadChunk()
        {
            var start = _pos;
            var depth = 0;
            while (_pos < _text.Length)
            {
                var c = _text[_pos];
                if (c is '"' or '\'')
                {
                    _pos++;
                    while (_pos < _text.Length && _text[_pos] != c) _pos += _text[_pos] == '\\' ? 2 : 1;
                }
                else if (c == '(') depth++;
                else if (c == ')') depth--;
                else if (depth <= 0 && (c == ';' || c == '}' || (c == '{' && (_pos == 0 || _text[_pos - 1] != '@'))))
                    break;
                _pos++;
            }
            return _text.Substring(start, System.Math.Min(_pos, _text.Length) - start);
        }

        /// <summary>Mixin arguments are separated by ';' when any is present, else by ','.</summary>
        static List<string> SplitArgs(string args)
        {
            var parts = SplitTopLevel(args, ';');
            if (parts.Count == 1) parts = SplitTopLevel(args, ',');
            parts.RemoveAll(p => p.Length == 0);
            return parts;
        }

        internal static List<string> SplitTopLevel(string text, char separator)
        {
            var parts = new List<string>();
            var depth = 0;
            var start = 0;
            char? quote = null;
            for (var i = 0; i < text.Length; i++)
            {
                var c = text[i];
                if (quote != null) { if (c == quote) quote = null; continue; }
                if (c is '"' or '\'') quote = c;
                else if (c is '(' or '[') depth++;
                else if (c is ')' or ']') depth--;
                else if (c == separator && depth == 0)
                {
                    parts.Add(text.Substring(start, i - start).Trim());
                    start = i + 1;
                }
            }
            parts.Add(text.Substring(start).Trim());
            return parts;
        }
    }

    internal abstract class Statement
    {
        protected Statement(int line) { Line = line; }
        public int Line { get; }
    }

    internal sealed class RulesetStatement(List<string> selectors, List<Statement> children, int line) : Statement(line)
    {
        public List<string> Selectors { get; } = selectors;
        public List<Statement> Children { get; } = children;
    }

    internal sealed class DirectiveBlock(string prelude, List<Statement> children, int line) : Statement(line)
    {
        public string Prelude { get; } = prelude;
        public List<Statement> Children { get; } = children;
    }

    internal sealed class MixinDefinitionStatement(string name, List<string> parameters, List<Statement> children, int line) : Statement(line)
    {
        public string Name { get; } = name;
        public List<string> Parameters { get; } = parameters;
        public List<Statement> Children { get; } = children;
    }

    internal sealed class MixinCallStatement(string name, List<string> arguments, bool important, int line) : Statement(line)
    {
        public string Name { get; } = name;
        public List<string> Arguments { get; } = arguments;
        public bool Important { get; } = important;
    }

    internal sealed class VariableStatement(string name, string value, int line) : Statement(line)
    {
        public string Name { get; } = name;
        public string Value { get; } = value;
    }

    internal sealed class DeclarationStatement(string property, string value, int line) : Statement(line)
    {
        public string Property { get; } = property;
        public string Value { get; } = value;
    }

    internal sealed class RawStatement(string text, int line) : Statement(line)
    {
        public string Text { get; } = text;
    }
}
