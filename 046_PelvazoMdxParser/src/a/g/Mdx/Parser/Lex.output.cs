/*
 * Declares the Mdx lexer's state-machine data as static fields: transition and action tables, a
 * Unicode lexing table object and the start state, all hidden from debugger variable views.
 */
namespace a.g.Mdx.Parser {
  internal static partial class Lex
  {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal static readonly ushort[][] transitions;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal static readonly ushort[] actions;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal static readonly FSharp.Text.Lexing.UnicodeTables tables;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal static int initState;
  }
}
