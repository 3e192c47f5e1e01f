// Stand-in for dotless (assembly dotless.Core): the value nodes of the LESS tree. Color, Number and Quoted are
// what 085's AutoContrast function reads and returns; the others carry the rest of a value to the output.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using dotless.Core.Parser;
using dotless.Core.Parser.Infrastructure;
using dotless.Core.Parser.Infrastructure.Nodes;

namespace dotless.Core.Parser
{
    public class NodeLocation
    {
        public NodeLocation(int index, int line) { Index = index; Line = line; }
        public int Index { get; }
        public int Line { get; }
    }
}

namespace dotless.Core.Parser.Infrastructure.Nodes
{
    public abstract class Node
    {
        public NodeLocation Location { get; set; }
        public abstract string ToCss(Env env);
        public override string ToString() => ToCss(new Env { DisableColorCompression = true });
    }
}

namespace dotless.Core.Parser.Tree
{
    public class Color : Node
    {
        public Color(double r, double g, double b, double alpha = 1) { R = r; G = g; B = b; Alpha = alpha; }

        public double R { get; }
        public double G { get; }
        public double B { get; }
        public double Alpha { get; }

        public static Color FromHex(string hex)
        {
            hex = hex.TrimStart('#');
            if (hex.Length is 3 or 4) hex = string.Concat(hex.Select(c => new string(c, 2)));
            int P(int i) => int.Parse(hex.Substring(i, 2), NumberStyles.HexNumber);
            return new Color(P(0), P(2), P(4), hex.Length == 8 ? P(6) / 255.0 : 1);
        }

        static int Clamp(double v) => (int)Math.Round(Math.Min(255, Math.Max(0, v)));

        public override string ToCss(Env env)
        {
            if (Alpha < 1)
                return $"rgba({Clamp(R)}, {Clamp(G)}, {Clamp(B)}, {Number.Format(Math.Max(0, Alpha))})";
            var hex = $"{Clamp(R):x2}{Clamp(G):x2}{Clamp(B):x2}";
            if (!env.DisableColorCompression && hex[0] == hex[1] && hex[2] == hex[3] && hex[4] == hex[5])
                hex = $"{hex[0]}{hex[2]}{hex[4]}";
            return "#" + hex;
        }
    }

    public class Number : Node
    {
        public Number(double value, string unit = null) { Value = value; Unit = string.IsNullOrEmpty(unit) ? null : unit; }
        public double Value { get; }
        public string Unit { get; }

        internal static string Format(double v) => Math.Round(v, 8).ToString("0.########", CultureInfo.InvariantCulture);
        public override string ToCss(Env env) => Format(Value) + Unit;
    }

    public class Quoted : Node
    {
        public Quoted(string value, bool escaped) : this(value, escaped ? (char?)null : '"') { }
        public Quoted(string value, char? quote) { Value = value; Quote = quote; }
        public string Value { get; }
        public char? Quote { get; }
        public bool Escaped => Quote == null;
        public override string ToCss(Env env) => Escaped ? Value : Quote + Value + Quote;
    }

    public class Keyword : Node
    {
        public Keyword(string value) { Value = value; }
        public string Value { get; }
        public override string ToCss(Env env) => Value;
    }

    /// <summary>Values separated by spaces.</summary>
    public class Expression : Node
    {
        public Expression(IEnumerable<Node> values) { Values = values.ToList(); }
        public List<Node> Values { get; }
        public override string ToCss(Env env) => string.Join(" ", Values.Select(v => v.ToCss(env)));
    }

    /// <summary>Values separated by commas.</summary>
    public class Value : Node
    {
        public Value(IEnumerable<Node> values) { Values = values.ToList(); }
        public List<Node> Values { get; }
        public override string ToCss(Env env) => string.Join(", ", Values.Select(v => v.ToCss(env)));
    }

    public class Import : Node
    {
        public Import(string path, string features) { Path = path; Features = features; }
        public string Path { get; }
        public string Features { get; }
        public override string ToCss(Env env) => $"@import {Path}{(string.IsNullOrEmpty(Features) ? "" : " " + Features)};";
    }
}
