using System;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Pelvazo.Mdx.Parser
{
#nullable disable
    public static partial class Pars
    {
        #region Parser specification

        internal sealed partial class oo : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            /// <summary>
            /// Rule with only the first part present. The list at position 2 is reversed into
            /// source order, and the other three parts are filled with Null. Positions that
            /// GetInput skips belong to symbols whose values this action does not need.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                // Positions are 1-based within the rule. The cast must match what the rule for
                // that symbol returns, or an InvalidCastException is thrown when this rule is
                // reduced.
                FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> first = (FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>)parseState.GetInput(2);
                // The unit value is represented as null, so NewNull receives the ordinary unit
                // argument here, not a missing value.
                return global::Pelvazo.Mdx.Parser.Ast.stmt.NewContentDefinition(global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(ListModule.Reverse(first)),
                    global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null), global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null), global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null));
            }

            /// <summary>
            /// The action holds no state, so this one shared instance serves every reduction of the
            /// rule.
            /// </summary>
            internal static readonly global::Pelvazo.Mdx.Parser.Pars.oo dfq = new global::Pelvazo.Mdx.Parser.Pars.oo();
        }

        [Serializable]
        internal sealed class op : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal op()
            {
            }

            /// <summary>
            /// Adds the fourth part. It is a single node rather than a collected list, so it is
            /// stored without reversal.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> first = (FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>)parseState.GetInput(2);
                global::Pelvazo.Mdx.Parser.Ast.stmt fourth = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(4);
                return global::Pelvazo.Mdx.Parser.Ast.stmt.NewContentDefinition(global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(ListModule.Reverse(first)),
                    global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null), global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null), fourth);
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.op dfr = new global::Pelvazo.Mdx.Parser.Pars.op();
        }

        [Serializable]
        internal sealed class oq : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal oq()
            {
            }

            /// <summary>
            /// First and third parts are present. The third is a list and is reversed like the
            /// first, while the second and fourth stay Null.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> first = (FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>)parseState.GetInput(2);
                FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> third = (FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>)parseState.GetInput(4);
                return global::Pelvazo.Mdx.Parser.Ast.stmt.NewContentDefinition(global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(ListModule.Reverse(first)),
                    global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null), global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(ListModule.Reverse(third)), global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null));
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.oq dfs = new global::Pelvazo.Mdx.Parser.Pars.oq();
        }

        [Serializable]
        internal sealed class os : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal os()
            {
            }

            /// <summary>
            /// First, third and fourth parts are present, at positions 2, 4 and 6. Only the two
            /// lists are reversed.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> first = (FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>)parseState.GetInput(2);
                FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> third = (FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>)parseState.GetInput(4);
                global::Pelvazo.Mdx.Parser.Ast.stmt fourth = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(6);
                return global::Pelvazo.Mdx.Parser.Ast.stmt.NewContentDefinition(global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(ListModule.Reverse(first)),
                    global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null), global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(ListModule.Reverse(third)), fourth);
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.os dft = new global::Pelvazo.Mdx.Parser.Pars.os();
        }

        [Serializable]
        internal sealed class ot : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal ot()
            {
            }

            /// <summary>
            /// First and second parts are present. Each list is reversed on its own, so the order
            /// inside each part follows the source.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> first = (FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>)parseState.GetInput(2);
                FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> second = (FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>)parseState.GetInput(4);
                return global::Pelvazo.Mdx.Parser.Ast.stmt.NewContentDefinition(global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(ListModule.Reverse(first)),
                    global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(ListModule.Reverse(second)), global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null), global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null));
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.ot dfu = new global::Pelvazo.Mdx.Parser.Pars.ot();
        }

        [Serializable]
        internal sealed class ou : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal ou()
            {
            }

            /// <summary>
            /// First, second and fourth parts are present, and the third stays Null.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> first = (FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>)parseState.GetInput(2);
                FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> second = (FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>)parseState.GetInput(4);
                global::Pelvazo.Mdx.Parser.Ast.stmt fourth = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(6);
                return global::Pelvazo.Mdx.Parser.Ast.stmt.NewContentDefinition(global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(ListModule.Reverse(first)),
                    global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(ListModule.Reverse(second)), global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null), fourth);
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.ou dfv = new global::Pelvazo.Mdx.Parser.Pars.ou();
        }

        [Serializable]
        internal sealed class ov : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal ov()
            {
            }

            /// <summary>
            /// First, second and third parts are present, all three reversed, and the fourth stays
            /// Null.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> first = (FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>)parseState.GetInput(2);
                FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> second = (FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>)parseState.GetInput(4);
                FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> third = (FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>)parseState.GetInput(6);
                return global::Pelvazo.Mdx.Parser.Ast.stmt.NewContentDefinition(global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(ListModule.Reverse(first)),
                    global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(ListModule.Reverse(second)), global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(ListModule.Reverse(third)), global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null));
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.ov dfw = new global::Pelvazo.Mdx.Parser.Pars.ov();
        }

        [Serializable]
        internal sealed class ow : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal ow()
            {
            }

            /// <summary>
            /// All four parts are present, taken from positions 2, 4, 6 and 8.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> first = (FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>)parseState.GetInput(2);
                FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> second = (FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>)parseState.GetInput(4);
                FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> third = (FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>)parseState.GetInput(6);
                global::Pelvazo.Mdx.Parser.Ast.stmt fourth = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(8);
                return global::Pelvazo.Mdx.Parser.Ast.stmt.NewContentDefinition(global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(ListModule.Reverse(first)),
                    global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(ListModule.Reverse(second)), global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(ListModule.Reverse(third)), fourth);
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.ow dfx = new global::Pelvazo.Mdx.Parser.Pars.ow();
        }

        [Serializable]
        internal sealed class ox : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal ox()
            {
            }

            /// <summary>
            /// Starts a list with its one item. Together with the rule that extends it, lists are
            /// built newest-first. For items a, b and c the steps give [a], then [b; a], then [c;
            /// b; a], and the consuming rule's Reverse yields [a; b; c].
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                global::Pelvazo.Mdx.Parser.Ast.stmt item = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(1);
                return FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(item, FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Empty);
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.ox dfy = new global::Pelvazo.Mdx.Parser.Pars.ox();
        }

        [Serializable]
        internal sealed class oy : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal oy()
            {
            }

            /// <summary>
            /// Prepends the newest item rather than appending it, which costs constant time per
            /// item instead of copying the list each time. The order is corrected once, by the rule
            /// that consumes the list.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> items = (FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>)parseState.GetInput(1);
                global::Pelvazo.Mdx.Parser.Ast.stmt item = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(3);
                return FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(item, items);
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.oy dfz = new global::Pelvazo.Mdx.Parser.Pars.oy();
        }

        [Serializable]
        internal sealed class oz : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal oz()
            {
            }

            /// <summary>
            /// Level definition with only the level at position 2. The label, third and fourth
            /// parts are Null.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                global::Pelvazo.Mdx.Parser.Ast.stmt level = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(2);
                return global::Pelvazo.Mdx.Parser.Ast.stmt.NewLevelDefinition(level, global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null),
                    global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null), global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null));
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.oz dga = new global::Pelvazo.Mdx.Parser.Pars.oz();
        }

        [Serializable]
        internal sealed class pa : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal pa()
            {
            }

            /// <summary>
            /// The fourth part sits right after the level, at position 3.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                global::Pelvazo.Mdx.Parser.Ast.stmt level = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(2);
                global::Pelvazo.Mdx.Parser.Ast.stmt fourth = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(3);
                return global::Pelvazo.Mdx.Parser.Ast.stmt.NewLevelDefinition(level, global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null),
                    global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null), fourth);
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.pa dgb = new global::Pelvazo.Mdx.Parser.Pars.pa();
        }

        [Serializable]
        internal sealed class pb : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal pb()
            {
            }

            /// <summary>
            /// The third part is at position 4, and the label and fourth part stay Null.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                global::Pelvazo.Mdx.Parser.Ast.stmt level = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(2);
                global::Pelvazo.Mdx.Parser.Ast.stmt third = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(4);
                return global::Pelvazo.Mdx.Parser.Ast.stmt.NewLevelDefinition(level, global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null),
                    third, global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null));
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.pb dgc = new global::Pelvazo.Mdx.Parser.Pars.pb();
        }

        [Serializable]
        internal sealed class pc : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal pc()
            {
            }

            /// <summary>
            /// The third and fourth parts are at positions 4 and 5, and the label stays Null.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                global::Pelvazo.Mdx.Parser.Ast.stmt level = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(2);
                global::Pelvazo.Mdx.Parser.Ast.stmt third = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(4);
                global::Pelvazo.Mdx.Parser.Ast.stmt fourth = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(5);
                return global::Pelvazo.Mdx.Parser.Ast.stmt.NewLevelDefinition(level, global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null),
                    third, fourth);
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.pc dgd = new global::Pelvazo.Mdx.Parser.Pars.pc();
        }

        [Serializable]
        internal sealed class pd : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal pd()
            {
            }

            /// <summary>
            /// The label arrives as a raw string and is wrapped in a String node so that every part
            /// holds a node. An absent label is a Null node instead.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                global::Pelvazo.Mdx.Parser.Ast.stmt level = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(2);
                string label = (string)parseState.GetInput(3);
                return global::Pelvazo.Mdx.Parser.Ast.stmt.NewLevelDefinition(level, global::Pelvazo.Mdx.Parser.Ast.stmt.NewString(label),
                    global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null), global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null));
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.pd dge = new global::Pelvazo.Mdx.Parser.Pars.pd();
        }

        [Serializable]
        internal sealed class pe : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal pe()
            {
            }

            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                global::Pelvazo.Mdx.Parser.Ast.stmt level = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(2);
                string label = (string)parseState.GetInput(3);
                global::Pelvazo.Mdx.Parser.Ast.stmt fourth = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(4);
                return global::Pelvazo.Mdx.Parser.Ast.stmt.NewLevelDefinition(level, global::Pelvazo.Mdx.Parser.Ast.stmt.NewString(label),
                    global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null), fourth);
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.pe dgf = new global::Pelvazo.Mdx.Parser.Pars.pe();
        }

        [Serializable]
        internal sealed class pf : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal pf()
            {
            }

            /// <summary>
            /// With a label at position 3, the third part moves to position 5.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                global::Pelvazo.Mdx.Parser.Ast.stmt level = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(2);
                string label = (string)parseState.GetInput(3);
                global::Pelvazo.Mdx.Parser.Ast.stmt third = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(5);
                return global::Pelvazo.Mdx.Parser.Ast.stmt.NewLevelDefinition(level, global::Pelvazo.Mdx.Parser.Ast.stmt.NewString(label),
                    third, global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null));
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.pf dgg = new global::Pelvazo.Mdx.Parser.Pars.pf();
        }

        [Serializable]
        internal sealed class pg : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal pg()
            {
            }

            /// <summary>
            /// Label, third and fourth parts are all present, at positions 3, 5 and 6.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                global::Pelvazo.Mdx.Parser.Ast.stmt level = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(2);
                string label = (string)parseState.GetInput(3);
                global::Pelvazo.Mdx.Parser.Ast.stmt third = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(5);
                global::Pelvazo.Mdx.Parser.Ast.stmt fourth = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(6);
                return global::Pelvazo.Mdx.Parser.Ast.stmt.NewLevelDefinition(level, global::Pelvazo.Mdx.Parser.Ast.stmt.NewString(label),
                    third, fourth);
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.pg dgh = new global::Pelvazo.Mdx.Parser.Pars.pg();
        }

        [Serializable]
        internal sealed class ph : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal ph()
            {
            }

            /// <summary>
            /// Reverses a collected list back into source order and wraps it as a single List node.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> items = (FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>)parseState.GetInput(2);
                return global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(ListModule.Reverse(items));
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.ph dgi = new global::Pelvazo.Mdx.Parser.Pars.ph();
        }

        [Serializable]
        internal sealed class pi : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal pi()
            {
            }

            /// <summary>
            /// Wraps the string value of the token at position 1 as a node.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                string s = (string)parseState.GetInput(1);
                return global::Pelvazo.Mdx.Parser.Ast.stmt.NewString(s);
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.pi dgj = new global::Pelvazo.Mdx.Parser.Pars.pi();
        }

        [Serializable]
        internal sealed class pj : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal pj()
            {
            }

            /// <summary>
            /// Starts a new list. It follows the same newest-first scheme as the other list rules,
            /// so it must be reversed before it becomes a List node.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                global::Pelvazo.Mdx.Parser.Ast.stmt item = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(1);
                return FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(item, FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Empty);
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.pj dgk = new global::Pelvazo.Mdx.Parser.Pars.pj();
        }

        [Serializable]
        internal sealed class pk : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal pk()
            {
            }

            /// <summary>
            /// Prepends onto the list at position 1, so the result stays newest-first.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> items = (FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>)parseState.GetInput(1);
                global::Pelvazo.Mdx.Parser.Ast.stmt item = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(3);
                return FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(item, items);
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.pk dgl = new global::Pelvazo.Mdx.Parser.Pars.pk();
        }

        [Serializable]
        internal sealed class pl : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal pl()
            {
            }

            /// <summary>
            /// Passes the node at position 2 through unchanged, and the other symbols of the rule
            /// add no node. The cast throws if that position does not hold a node.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                return (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(2);
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.pl dgm = new global::Pelvazo.Mdx.Parser.Pars.pl();
        }

        [Serializable]
        internal sealed class pm : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal pm()
            {
            }

            /// <summary>
            /// Starts a one-item list that is built newest-first.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                global::Pelvazo.Mdx.Parser.Ast.stmt item = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(1);
                return FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(item, FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Empty);
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.pm dgn = new global::Pelvazo.Mdx.Parser.Pars.pm();
        }

        [Serializable]
        internal sealed class pn : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal pn()
            {
            }

            /// <summary>
            /// Prepends onto the list at position 1, so the result stays newest-first.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> items = (FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>)parseState.GetInput(1);
                global::Pelvazo.Mdx.Parser.Ast.stmt item = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(3);
                return FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(item, items);
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.pn dgo = new global::Pelvazo.Mdx.Parser.Pars.pn();
        }

        [Serializable]
        internal sealed class po : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal po()
            {
            }

            /// <summary>
            /// The entity at position 2 is kept as is. The items at position 4 were collected
            /// newest-first and are reversed, so the GroupingEntity lists them in source order.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                global::Pelvazo.Mdx.Parser.Ast.stmt entity = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(2);
                FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> items = (FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>)parseState.GetInput(4);
                return global::Pelvazo.Mdx.Parser.Ast.stmt.NewGroupingEntity(entity,
                    global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(ListModule.Reverse(items)));
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.po dgp = new global::Pelvazo.Mdx.Parser.Pars.po();
        }

        [Serializable]
        internal sealed class pp : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal pp()
            {
            }

            /// <summary>
            /// Starts the one-item list that the rule below extends newest-first.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                global::Pelvazo.Mdx.Parser.Ast.stmt item = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(1);
                return FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(item, FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Empty);
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.pp dgq = new global::Pelvazo.Mdx.Parser.Pars.pp();
        }

        [Serializable]
        internal sealed class pq : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal pq()
            {
            }

            /// <summary>
            /// Prepends the newest item, leaving the reversal to the consuming rule.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> items = (FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>)parseState.GetInput(1);
                global::Pelvazo.Mdx.Parser.Ast.stmt item = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(3);
                return FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(item, items);
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.pq dgr = new global::Pelvazo.Mdx.Parser.Pars.pq();
        }

        [Serializable]
        internal sealed partial class pr : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal pr()
            {
            }
        }

        #endregion
    }
}
