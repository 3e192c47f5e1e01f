// Stand-in for dotless (assembly dotless.Core): evaluates the parsed blocks to CSS. Variables are scoped to
// their block (the last definition in a block wins, inner blocks first), nested rulesets are flattened ('&'
// names the parent selector), at-rule blocks (@media, @font-face) bubble to the top, mixins (plain rulesets or
// parametric definitions) are copied in, values are evaluated with + - * / on numbers and colours, and
// functions come from the plug-ins (Env.Functions) or a few built-ins (rgb, rgba, lighten, darken, fade).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using dotless.Core.Exceptions;
using dotless.Core.Parser.Functions;
using dotless.Core.Parser.Infrastructure;
using dotless.Core.Parser.Infrastructure.Nodes;
using dotless.Core.Parser.Tree;

namespace dotless.Core.Parser
{
    internal sealed class Scope
    {
        public Scope(Scope parent, IEnumerable<Statement> statements)
        {
            Parent = parent;
            Statements = statements.ToList();
            foreach (var v in Statements.OfType<VariableStatement>())
                Variables[v.Name] = v.Value;
        }

        public Scope Parent { get; }
        public List<Statement> Statements { get; }
        public Dictionary<string, string> Variables { get; } = new();
        public Dictionary<string, Node> Bound { get; } = new();
    }

    internal sealed class Compiler
    {
        readonly Env _env;
        readonly HashSet<string> _evaluating = new();
        int _mixinDepth;

        public Compiler(Env env, Parser parser) { _env = env; }

        public string Compile(List<Statement> root)
        {
            var output = new StringBuilder();
            var scope = new Scope(null, root);
            EmitBody(root, scope, new List<string>(), output, topLevel: true);
            return output.ToString();
        }

        void EmitBody(List<Statement> statements, Scope scope, List<string> selectors, StringBuilder output, bool topLevel)
        {
            var declarations = new List<string>();
            var nested = new List<Action<StringBuilder>>();
            Collect(statements, scope, selectors, declarations, nested);
            if (declarations.Count > 0)
            {
                if (selectors.Count == 0)
                {
                    if (topLevel) throw new ParserException($"Properties must be inside selector blocks: {declarations[0]}");
                    foreach (var d in declarations) output.Append("  ").Append(d).Append('\n');
                }
                else
                {
                    // The layout is always one selector per line with two-space-indented
                    // declarations, even when Compress is set, whereas dotless writes minified CSS
                    // in that case.
                    output.Append(string.Join(",\n", selectors)).Append(" {\n");
                    foreach (var d in declarations) output.Append("  ").Append(d).Append('\n');
                    output.Append("}\n");
                }
            }
            foreach (var emit in nested) emit(output);
        }

        void Collect(List<Statement> statements, Scope scope, List<string> selectors, List<string> declarations, List<Action<StringBuilder>> nested)
        {
            foreach (var statement in statements)
            {
                switch (statement)
                {
                    case DeclarationStatement d:
                        declarations.Add($"{Interpolate(d.Property, scope)}: {EvaluateValue(d.Value, scope, d.Line)};");
                        break;
                    case RawStatement r:
                        nested.Add(o => o.Append(r.Text).Append('\n'));
                        break;
                    case RulesetStatement rs:
                    {
                        var childSelectors = Combine(selectors, rs.Selectors.Select(s => Interpolate(s, scope)).ToList());
                        var childScope = new Scope(scope, rs.Children);
                        nested.Add(o => EmitBody(rs.Children, childScope, childSelectors, o, false));
                        break;
                    }
                    case DirectiveBlock db:
                    {
                        var childScope = new Scope(scope, db.Children);
                        var prelude = Regex.Replace(Interpolate(db.Prelude, scope), @"@([\w-]+)",
                            m => m.Index == 0 ? m.Value : Lookup(m.Groups[1].Value, scope, db.Line).ToCss(_env));
                        nested.Add(o =>
                        {
                            var inner = new StringBuilder();
                            EmitBody(db.Children, childScope, selectors, inner, false);
                            o.Append(prelude).Append(" {\n").Append(inner).Append("}\n");
                        });
                        break;
                    }
                    case MixinCallStatement call:
                        ExpandMixin(call, scope, selectors, declarations, nested);
                        break;
                }
            }
        }

        void ExpandMixin(MixinCallStatement call, Scope scope, List<string> selectors, List<string> declarations, List<Action<StringBuilder>> nested)
        {
            if (++_mixinDepth > 64) throw new ParserException($"Mixin {call.Name} calls itself on line {call.Line}");
            try
            {
                var found = false;
                for (var s = scope; s != null && !found; s = s.Parent)
                {
                    foreach (var st in s.Statements)
                    {
                        List<Statement> body;
                        Scope mixinScope;
                        if (st is MixinDefinitionStatement def && def.Name == call.Name && Accepts(def, call))
                        {
                            body = def.Children;
                            mixinScope = new Scope(s, body);
                            BindParameters(def, call, scope, mixinScope);
                        }
                        else if (st is RulesetStatement rs && rs.Selectors.Count == 1 && rs.Selectors[0] == call.Name && call.Arguments.Count == 0)
                        {
                            body = rs.Children;
                            mixinScope = new Scope(s, body);
                        }
                        else continue;
                        found = true;
                        var before = declarations.Count;
                        Collect(body, mixinScope, selectors, declarations, nested);
                        if (call.Important)
                            for (var i = before; i < declarations.Count; i++)
                                declarations[i] = declarations[i].TrimEnd(';') + " !important;";
                    }
                }
                if (!found) throw new ParserException($"{call.Name} is undefined on line {call.Line}");
            }
            finally { _mixinDepth--; }
        }

        static bool Accepts(MixinDefinitionStatement def, MixinCallStatement call) =>
            call.Arguments.Count <= def.Parameters.Count &&
            def.Parameters.Skip(call.Arguments.Count).All(p => p.Contains(':'));

        void BindParameters(MixinDefinitionStatement def, MixinCallStatement call, Scope callerScope, Scope mixinScope)
        {
            for (var i = 0; i < def.Parameters.Count; i++)
            {
                var parameter = def.Parameters[i];
                var colon = parameter.IndexOf(':');
                var name = (colon < 0 ? parameter : parameter.Substring(0, colon)).Trim().TrimStart('@');
                mixinScope.Bound[name] = i < call.Arguments.Count
                    ? Evaluate(call.Arguments[i], callerScope, call.Line)
                    : Evaluate(parameter.Substring(colon + 1), mixinScope, def.Line);
            }
        }

        static List<string> Combine(List<string> parents, List<string> children)
        {
            if (parents.Count == 0) return children.Select(c => c.Replace("&", "").Trim()).ToList();
            return parents.SelectMany(p => children.Select(c => c.Contains("&") ? c.Replace("&", p) : p + " " + c)).ToList();
        }

        string Interpolate(string text, Scope scope) =>
            Regex.Replace(text, @"@\{([\w-]+)\}", m => Lookup(m.Groups[1].Value, scope, 0) is Quoted q ? q.Value : Lookup(m.Groups[1].Value, scope, 0).ToCss(_env));

        internal Node Lookup(string name, Scope scope, int line)
        {
            for (var s = scope; s != null; s = s.Parent)
            {
                if (s.Bound.TryGetValue(name, out var bound)) return bound;
                if (s.Variables.TryGetValue(name, out var text))
                {
                    var key = name + "#" + s.GetHashCode();
                    if (!_evaluating.Add(key)) throw new ParserException($"Recursive variable definition for @{name}");
                    try { return Evaluate(text, s, line); }
                    finally { _evaluating.Remove(key); }
                }
            }
            throw new ParserException($"variable @{name} is undefined" + (line > 0 ? $" on line {line}" : ""));
        }

        string EvaluateValue(string text, Scope scope, int line)
        {
            var important = text.EndsWith("!important", StringComparison.OrdinalIgnoreCase);
            if (important) text = text.Substring(0, text.Length - 10).TrimEnd();
            var css = text.StartsWith("progid:", StringComparison.OrdinalIgnoreCase) || text.Length == 0
                ? text
                : Evaluate(text, scope, line).ToCss(_env);
            return important ? css + " !important" : css;
        }

        internal Node Evaluate(string text, Scope scope, int line) => new ExpressionReader(this, text, scope, line, _env).ReadValue();

        internal Node CallFunction(string name, List<Node> args, int line)
        {
            var location = new NodeLocation(0, line);
            if (_env.Functions.TryGetValue(name, out var type))
                return ((Function)Activator.CreateInstance(type)).Call(name, _env, args, location);
            switch (name.ToLowerInvariant())
            {
                case "rgb" when args.Count == 3:
                    return new Color(Channel(args[0]), Channel(args[1]), Channel(args[2]));
                case "rgba" when args.Count == 4:
                    return new Color(Channel(args[0]), Channel(args[1]), Channel(args[2]), Fraction(args[3]));
                case "lighten" when args.Count == 2 && args[0] is Color c:
                    return ChangeLightness(c, Fraction(args[1]));
                case "darken" when args.Count == 2 && args[0] is Color c:
                    return ChangeLightness(c, -Fraction(args[1]));
                case "fade" when args.Count == 2 && args[0] is Color c:
                    return new Color(c.R, c.G, c.B, Fraction(args[1]));
            }
            // Any other function name, such as saturate, mix or percentage, is written out
            // unevaluated with its evaluated arguments. dotless has built-ins that compute these.
            return new Keyword($"{name}({string.Join(", ", args.Select(a => a.ToCss(_env)))})");
        }

        static double Channel(Node n) => n is Number { Unit: "%" } p ? p.Value * 2.55 : ((Number)n).Value;
        static double Fraction(Node n) => n is Number { Unit: "%" } p ? p.Value / 100 : ((Number)n).Value;

        static Color ChangeLightness(Color c, double amount)
        {
            double r = c.R / 255, g = c.G / 255, b = c.B / 255;
            double max = Math.Max(r, Math.Max(g, b)), min = Math.Min(r, Math.Min(g, b));
            double h = 0, s = 0, l = (max + min) / 2, d = max - min;
            if (d > 0)
            {
                s = l > 0.5 ? d / (2 - max - min) : d / (max + min);
                h = max == r ? (g - b) / d + (g < b ? 6 : 0) : max == g ? (b - r) / d + 2 : (r - g) / d + 4;
                h /= 6;
            }
            l = Math.Min(1, Math.Max(0, l + amount));
            double Hue(double p, double q, double t)
            {
                if (t < 0) t += 1;
                if (t > 1) t -= 1;
                return t < 1.0 / 6 ? p + (q - p) * 6 * t : t < 0.5 ? q : t < 2.0 / 3 ? p + (q - p) * (2.0 / 3 - t) * 6 : p;
            }
            if (s == 0) return new Color(l * 255, l * 255, l * 255, c.Alpha);
            var q2 = l < 0.5 ? l * (1 + s) : l + s - l * s;
            var p2 = 2 * l - q2;
            return new Color(Hue(p2, q2, h + 1.0 / 3) * 255, Hue(p2, q2, h) * 255, Hue(p2, q2, h - 1.0 / 3) * 255, c.Alpha);
        }
    }

    /// <summary>Reads one property or variable value: comma lists of space lists of arithmetic expressions.</summary>
    internal sealed class ExpressionReader
    {
        readonly Compiler _compiler;
        readonly string _s;
        readonly Scope _scope;
        readonly int _line;
        readonly Env _env;
        int _i;
        int _parens;

        public ExpressionReader(Compiler compiler, string text, Scope scope, int line, Env env)
        {
            _compiler = compiler; _s = text.Trim(); _scope = scope; _line = line; _env = env;
        }

        ParserException Error(string message) => new($"{message} on line {_line}");

        public Node ReadValue()
        {
            var node = ReadCommaList();
            SkipSpace();
            if (_i < _s.Length) throw Error($"Unexpected '{_s.Substring(_i)}'");
            return node;
        }

        Node ReadCommaList()
        {
            var items = new List<Node> { ReadSpaceList() };
            while (Peek() == ',') { _i++; items.Add(ReadSpaceList()); }
            return items.Count == 1 ? items[0] : new Value(items);
        }

        Node ReadSpaceList()
        {
            var items = new List<Node>();
            while (true)
            {
                SkipSpace();
                if (_i >= _s.Length || _s[_i] is ',' or ')') break;
                items.Add(ReadSum());
            }
            if (items.Count == 0) throw Error("Expected a value");
            return items.Count == 1 ? items[0] : new Expression(items);
        }

        Node ReadSum()
        {
            var (left, literal) = ReadProduct();
            while (true)
            {
                var save = _i;
                var spaceBefore = SkipSpace();
                if (_i >= _s.Length || _s[_i] is not ('+' or '-')) { _i = save; return left; }
                var spaceAfter = _i + 1 < _s.Length && char.IsWhiteSpace(_s[_i + 1]);
                // "0 -1px" is a list of two values; "a - b" and "a-b" subtract.
                if (spaceBefore && !spaceAfter) { _i = save; return left; }
                var op = _s[_i++];
                var (right, _) = ReadProduct();
                left = Operate(op, left, right);
                literal = false;
            }
        }

        (Node, bool) ReadProduct()
        {
            var (left, literal) = ReadPrimary();
            while (true)
            {
                var save = _i;
                SkipSpace();
                if (_i >= _s.Length || _s[_i] is not ('*' or '/')) { _i = save; return (left, literal); }
                var op = _s[_i++];
                SkipSpace();
                var (right, rightLiteral) = ReadPrimary();
                // Outside parentheses, "12px/1.5" between plain numbers stays as written (CSS shorthand).
                left = op == '/' && literal && rightLiteral && _parens == 0
                    ? new Keyword(left.ToCss(_env) + "/" + right.ToCss(_env))
                    : Operate(op, left, right);
                literal = false;
            }
        }

        static readonly Regex NumberPattern = new(@"\G-?(\d*\.\d+|\d+)(%|[a-zA-Z]+)?");
        static readonly Regex ColorPattern = new(@"\G#([0-9a-fA-F]{8}|[0-9a-fA-F]{6}|[0-9a-fA-F]{3,4})(?![\w-])");
        static readonly Regex IdentPattern = new(@"\G-?[a-zA-Z_][\w.-]*|\G-[\w-]+");

        (Node, bool) ReadPrimary()
        {
            SkipSpace();
            if (_i >= _s.Length) throw Error("Expected a value");
            var c = _s[_i];
            Match m;
            if (c == '(')
            {
                _i++; _parens++;
                var inner = ReadSum();
                _parens--;
                if (Peek() != ')') throw Error("Missing ')'");
                _i++;
                return (inner, false);
            }
            if (c == '-' && _i + 1 < _s.Length && (_s[_i + 1] == '@' || _s[_i + 1] == '('))
            {
                _i++;
                var (operand, _) = ReadPrimary();
                return (Operate('*', operand, new Number(-1)), false);
            }
            if (c == '@')
            {
                var name = Regex.Match(_s.Substring(_i + 1), @"^@?[\w-]+").Value;
                _i += 1 + name.Length;
                var value = name.StartsWith("@")
                    ? _compiler.Lookup(((Quoted)_compiler.Lookup(name.Substring(1), _scope, _line)).Value, _scope, _line)
                    : _compiler.Lookup(name, _scope, _line);
                return (value, false);
            }
            if (c is '"' or '\'' || (c == '~' && _i + 1 < _s.Length && _s[_i + 1] is '"' or '\''))
            {
                var escaped = c == '~';
                if (escaped) _i++;
                var quote = _s[_i];
                var end = _s.IndexOf(quote, _i + 1);
                if (end < 0) throw Error("Unterminated string");
                var raw = _s.Substring(_i + 1, end - _i - 1);
                _i = end + 1;
                raw = Regex.Replace(raw, @"@\{([\w-]+)\}", v => _compiler.Lookup(v.Groups[1].Value, _scope, _line) is Quoted q ? q.Value : _compiler.Lookup(v.Groups[1].Value, _scope, _line).ToCss(_env));
                return (escaped ? new Quoted(raw, true) : new Quoted(raw, quote), true);
            }
            if ((m = ColorPattern.Match(_s, _i)).Success)
            {
                _i += m.Length;
                return (Color.FromHex(m.Value), true);
            }
            if ((m = NumberPattern.Match(_s, _i)).Success)
            {
                _i += m.Length;
                return (new Number(double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) * (m.Value.StartsWith("-") ? -1 : 1), m.Groups[2].Value), true);
            }
            if ((m = IdentPattern.Match(_s, _i)).Success)
            {
                _i += m.Length;
                if (_i < _s.Length && _s[_i] == '(')
                {
                    if (m.Value.Equals("url", StringComparison.OrdinalIgnoreCase))
                    {
                        var close = _s.IndexOf(')', _i);
                        if (close < 0) throw Error("Missing ')'");
                        var url = _s.Substring(_i + 1, close - _i - 1).Trim();
                        _i = close + 1;
                        if (url.StartsWith("@")) url = _compiler.Lookup(url.Substring(1), _scope, _line).ToCss(_env);
                        return (new Keyword($"url({url})"), false);
                    }
                    _i++; _parens++;
                    var args = new List<Node>();
                    SkipSpace();
                    if (Peek() != ')')
                    {
                        args.Add(ReadSpaceList());
                        while (Peek() == ',') { _i++; args.Add(ReadSpaceList()); }
                    }
                    _parens--;
                    if (Peek() != ')') throw Error($"Missing ')' in call to {m.Value}");
                    _i++;
                    return (_compiler.CallFunction(m.Value, args, _line), false);
                }
                return (new Keyword(m.Value), true);
            }
            // Anything else (e.g. '!', '=', ':' in legacy filters) is carried through as written.
            var start = _i;
            while (_i < _s.Length && !char.IsWhiteSpace(_s[_i]) && _s[_i] is not (',' or ')' or '(')) _i++;
            if (_i == start) _i++;
            return (new Keyword(_s.Substring(start, _i - start)), true);
        }

        Node Operate(char op, Node a, Node b)
        {
            double Apply(double x, double y) => op switch { '+' => x + y, '-' => x - y, '*' => x * y, _ => y == 0 ? throw Error("Division by zero") : x / y };
            switch (a, b)
            {
                case (Number x, Number y):
                    return new Number(Apply(x.Value, y.Value), x.Unit ?? y.Unit);
                case (Color x, Color y):
                    return new Color(Apply(x.R, y.R), Apply(x.G, y.G), Apply(x.B, y.B), x.Alpha);
                case (Color x, Number y):
                    return new Color(Apply(x.R, y.Value), Apply(x.G, y.Value), Apply(x.B, y.Value), x.Alpha);
                case (Number x, Color y) when op is '+' or '*':
                    return new Color(Apply(y.R, x.Value), Apply(y.G, x.Value), Apply(y.B, x.Value), y.Alpha);
                default:
                    throw Error($"Can't apply '{op}' to {a.ToCss(_env)} and {b.ToCss(_env)}");
            }
        }

        char Peek()
        {
            SkipSpace();
            return _i < _s.Length ? _s[_i] : '\0';
        }

        bool SkipSpace()
        {
            var start = _i;
            while (_i < _s.Length && char.IsWhiteSpace(_s[_i])) _i++;
            return _i > start;
        }
    }
}
