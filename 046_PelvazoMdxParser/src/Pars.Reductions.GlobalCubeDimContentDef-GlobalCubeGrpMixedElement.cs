/*
 * Holds the reduction actions for the parser rules of global cube content, level, property and
 * grouping definitions. When a rule is reduced, the parser calls its action's Invoke with the
 * parse state. The action reads the values of the rule's symbols by 1-based position with
 * GetInput, casts them, and returns either an Ast.stmt node or an F# list of nodes, typed as
 * object. Lists are grown newest-first by the list rules and reversed once by the rule that
 * consumes them. Any optional part a matched rule lacks is filled with a Null node, so each
 * definition always has its full number of parts.
 */
using System;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Pelvazo.Mdx.Parser
{
#nullable disable
    public static partial class Pars
    {
        #region Parser specification

        internal sealed partial class GlobalCubeDimContentDefReduction1 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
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
            internal static readonly global::Pelvazo.Mdx.Parser.Pars.GlobalCubeDimContentDefReduction1 Instance = new global::Pelvazo.Mdx.Parser.Pars.GlobalCubeDimContentDefReduction1();
        }

        /// <summary>
        /// This is the second of eight content variants; together they cover every combination of
        /// the optional second, third and fourth parts. Subtracting one from the variant number and
        /// writing it in binary, read as second, third, fourth, gives which parts are present. Here
        /// 2 − 1 = 001, so only the fourth part is added to the first.
        /// </summary>
        [Serializable]
        internal sealed class GlobalCubeDimContentDefReduction2 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            /// <summary>
            /// The constructor is internal, so instances can be created only within this assembly;
            /// in the code shown, the shared Instance below is the only one created.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal GlobalCubeDimContentDefReduction2()
            {
            }

            /// <summary>
            /// Adds the fourth part. It is a single node rather than a collected list, so it is
            /// stored without reversal.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                // The first part is always a list, and every content variant reads it from
                // position 2.
                FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> first = (FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>)parseState.GetInput(2);
                // With no second or third part, the fourth part is the next value after the first
                // and sits at position 4.
                global::Pelvazo.Mdx.Parser.Ast.stmt fourth = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(4);
                return global::Pelvazo.Mdx.Parser.Ast.stmt.NewContentDefinition(global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(ListModule.Reverse(first)),
                    global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null), global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null), fourth);
            }

            /// <summary>
            /// The instance is created once, when the class is first used. Invoke touches no
            /// fields, so reusing it for every reduction carries nothing from one reduction to the
            /// next.
            /// </summary>
            internal static readonly global::Pelvazo.Mdx.Parser.Pars.GlobalCubeDimContentDefReduction2 Instance = new global::Pelvazo.Mdx.Parser.Pars.GlobalCubeDimContentDefReduction2();
        }

        /// <summary>
        /// The pattern is 3 − 1 = 010, so only the third part is added to the first.
        /// </summary>
        [Serializable]
        internal sealed class GlobalCubeDimContentDefReduction3 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal GlobalCubeDimContentDefReduction3()
            {
            }

            /// <summary>
            /// First and third parts are present. The third is a list and is reversed like the
            /// first, while the second and fourth stay Null.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> first = (FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>)parseState.GetInput(2);
                // Position 4 holds the third part here because no second part comes before it;
                // compare variant 7, where the third part moves to position 6.
                FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> third = (FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>)parseState.GetInput(4);
                // The third part is reversed too, because it is a newest-first list like the
                // first. The fourth part in other variants is a single node and is not reversed.
                return global::Pelvazo.Mdx.Parser.Ast.stmt.NewContentDefinition(global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(ListModule.Reverse(first)),
                    global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null), global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(ListModule.Reverse(third)), global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null));
            }

            /// <summary>
            /// The field is static readonly, so the reference cannot be replaced after the type is
            /// initialized.
            /// </summary>
            internal static readonly global::Pelvazo.Mdx.Parser.Pars.GlobalCubeDimContentDefReduction3 Instance = new global::Pelvazo.Mdx.Parser.Pars.GlobalCubeDimContentDefReduction3();
        }

        /// <summary>
        /// The pattern is 4 − 1 = 011, so the third and fourth parts are present and the second is
        /// not.
        /// </summary>
        [Serializable]
        internal sealed class GlobalCubeDimContentDefReduction4 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal GlobalCubeDimContentDefReduction4()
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
                // Each present part sits one position after a symbol the action does not read,
                // which puts the parts at 2, 4 and 6 in this variant.
                global::Pelvazo.Mdx.Parser.Ast.stmt fourth = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(6);
                return global::Pelvazo.Mdx.Parser.Ast.stmt.NewContentDefinition(global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(ListModule.Reverse(first)),
                    global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null), global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(ListModule.Reverse(third)), fourth);
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.GlobalCubeDimContentDefReduction4 Instance = new global::Pelvazo.Mdx.Parser.Pars.GlobalCubeDimContentDefReduction4();
        }

        /// <summary>
        /// The pattern is 5 − 1 = 100, so only the second part is present besides the first.
        /// </summary>
        [Serializable]
        internal sealed class GlobalCubeDimContentDefReduction5 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal GlobalCubeDimContentDefReduction5()
            {
            }

            /// <summary>
            /// First and second parts are present. Each list is reversed on its own, so the order
            /// inside each part follows the source.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> first = (FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>)parseState.GetInput(2);
                // The second part is at position 4 because it comes straight after the first; the
                // third and fourth parts, which would follow it, are absent.
                FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> second = (FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>)parseState.GetInput(4);
                return global::Pelvazo.Mdx.Parser.Ast.stmt.NewContentDefinition(global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(ListModule.Reverse(first)),
                    global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(ListModule.Reverse(second)), global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null), global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null));
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.GlobalCubeDimContentDefReduction5 Instance = new global::Pelvazo.Mdx.Parser.Pars.GlobalCubeDimContentDefReduction5();
        }

        /// <summary>
        /// The pattern is 6 − 1 = 101, so the second and fourth parts are present.
        /// </summary>
        [Serializable]
        internal sealed class GlobalCubeDimContentDefReduction6 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal GlobalCubeDimContentDefReduction6()
            {
            }

            /// <summary>
            /// First, second and fourth parts are present, and the third stays Null.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> first = (FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>)parseState.GetInput(2);
                FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> second = (FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>)parseState.GetInput(4);
                // The fourth part lands at position 6, after the second part at 4, because no
                // third part sits between them.
                global::Pelvazo.Mdx.Parser.Ast.stmt fourth = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(6);
                // The Null node for the third part keeps the four-part shape, so the node has four
                // parts whichever variant matched.
                return global::Pelvazo.Mdx.Parser.Ast.stmt.NewContentDefinition(global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(ListModule.Reverse(first)),
                    global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(ListModule.Reverse(second)), global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null), fourth);
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.GlobalCubeDimContentDefReduction6 Instance = new global::Pelvazo.Mdx.Parser.Pars.GlobalCubeDimContentDefReduction6();
        }

        /// <summary>
        /// The pattern is 7 − 1 = 110, so the second and third parts are present and the fourth is
        /// not.
        /// </summary>
        [Serializable]
        internal sealed class GlobalCubeDimContentDefReduction7 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal GlobalCubeDimContentDefReduction7()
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
                // With all three lists present, the third part is read from position 6.
                FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> third = (FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>)parseState.GetInput(6);
                return global::Pelvazo.Mdx.Parser.Ast.stmt.NewContentDefinition(global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(ListModule.Reverse(first)),
                    global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(ListModule.Reverse(second)), global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(ListModule.Reverse(third)), global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null));
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.GlobalCubeDimContentDefReduction7 Instance = new global::Pelvazo.Mdx.Parser.Pars.GlobalCubeDimContentDefReduction7();
        }

        /// <summary>
        /// The pattern is 8 − 1 = 111, so every optional part is present.
        /// </summary>
        [Serializable]
        internal sealed class GlobalCubeDimContentDefReduction8 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal GlobalCubeDimContentDefReduction8()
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
                // The fourth part is a single node and is cast to stmt; a list at this position
                // would fail the cast with InvalidCastException.
                global::Pelvazo.Mdx.Parser.Ast.stmt fourth = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(8);
                // Example: first parts a and b, second part c, and third parts d and e are
                // collected newest-first as [b; a], [c] and [e; d]. The result holds List [a; b],
                // List [c], List [d; e] and the fourth node.
                return global::Pelvazo.Mdx.Parser.Ast.stmt.NewContentDefinition(global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(ListModule.Reverse(first)),
                    global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(ListModule.Reverse(second)), global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(ListModule.Reverse(third)), fourth);
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.GlobalCubeDimContentDefReduction8 Instance = new global::Pelvazo.Mdx.Parser.Pars.GlobalCubeDimContentDefReduction8();
        }

        /// <summary>
        /// The level, property, grouping and mixed list rules all follow one scheme: the first
        /// reduction wraps a single item and the second adds one more. Every list they build
        /// therefore holds at least one item.
        /// </summary>
        [Serializable]
        internal sealed class GlobalCubeLevelListReduction1 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal GlobalCubeLevelListReduction1()
            {
            }

            /// <summary>
            /// Starts a list with its one item. Together with the rule that extends it, lists are
            /// built newest-first. For items a, b and c the steps give [a], then [b; a], then [c;
            /// b; a], and the consuming rule's Reverse yields [a; b; c].
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                // The item is the rule's only value read, taken from position 1.
                global::Pelvazo.Mdx.Parser.Ast.stmt item = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(1);
                return FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(item, FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Empty);
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.GlobalCubeLevelListReduction1 Instance = new global::Pelvazo.Mdx.Parser.Pars.GlobalCubeLevelListReduction1();
        }

        /// <summary>
        /// This is the left-recursive extension. The list built so far is at position 1 and the new
        /// item at position 3; the symbol at position 2 between them is not read.
        /// </summary>
        [Serializable]
        internal sealed class GlobalCubeLevelListReduction2 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal GlobalCubeLevelListReduction2()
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
                // The returned list is one item longer than the list read from position 1. The old
                // list is left unchanged, because F# lists are immutable.
                return FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(item, items);
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.GlobalCubeLevelListReduction2 Instance = new global::Pelvazo.Mdx.Parser.Pars.GlobalCubeLevelListReduction2();
        }

        /// <summary>
        /// Level definitions follow the same eight-variant scheme as content definitions, with the
        /// label, third and fourth as the optional parts. The variant number minus one, in binary,
        /// shows which are present; here it is 000.
        /// </summary>
        [Serializable]
        internal sealed class GlobalCubeLevelDefReduction1 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal GlobalCubeLevelDefReduction1()
            {
            }

            /// <summary>
            /// Level definition with only the level at position 2. The label, third and fourth
            /// parts are Null.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                // Every level variant reads the level node from position 2.
                global::Pelvazo.Mdx.Parser.Ast.stmt level = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(2);
                return global::Pelvazo.Mdx.Parser.Ast.stmt.NewLevelDefinition(level, global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null),
                    global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null), global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null));
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.GlobalCubeLevelDefReduction1 Instance = new global::Pelvazo.Mdx.Parser.Pars.GlobalCubeLevelDefReduction1();
        }

        /// <summary>
        /// The pattern is 001, so only the fourth part is present.
        /// </summary>
        [Serializable]
        internal sealed class GlobalCubeLevelDefReduction2 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal GlobalCubeLevelDefReduction2()
            {
            }

            /// <summary>
            /// The fourth part sits right after the level, at position 3.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                global::Pelvazo.Mdx.Parser.Ast.stmt level = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(2);
                // Here the fourth part has no skipped symbol before it, so it follows the level
                // directly.
                global::Pelvazo.Mdx.Parser.Ast.stmt fourth = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(3);
                return global::Pelvazo.Mdx.Parser.Ast.stmt.NewLevelDefinition(level, global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null),
                    global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null), fourth);
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.GlobalCubeLevelDefReduction2 Instance = new global::Pelvazo.Mdx.Parser.Pars.GlobalCubeLevelDefReduction2();
        }

        /// <summary>
        /// The pattern is 010, so only the third part is present.
        /// </summary>
        [Serializable]
        internal sealed class GlobalCubeLevelDefReduction3 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal GlobalCubeLevelDefReduction3()
            {
            }

            /// <summary>
            /// The third part is at position 4, and the label and fourth part stay Null.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                global::Pelvazo.Mdx.Parser.Ast.stmt level = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(2);
                // Position 3 holds a symbol the action does not read, which puts the third part at
                // position 4.
                global::Pelvazo.Mdx.Parser.Ast.stmt third = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(4);
                return global::Pelvazo.Mdx.Parser.Ast.stmt.NewLevelDefinition(level, global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null),
                    third, global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null));
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.GlobalCubeLevelDefReduction3 Instance = new global::Pelvazo.Mdx.Parser.Pars.GlobalCubeLevelDefReduction3();
        }

        /// <summary>
        /// The pattern is 011, so the third and fourth parts are present.
        /// </summary>
        [Serializable]
        internal sealed class GlobalCubeLevelDefReduction4 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal GlobalCubeLevelDefReduction4()
            {
            }

            /// <summary>
            /// The third and fourth parts are at positions 4 and 5, and the label stays Null.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                global::Pelvazo.Mdx.Parser.Ast.stmt level = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(2);
                global::Pelvazo.Mdx.Parser.Ast.stmt third = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(4);
                // The fourth part follows the third directly, at position 5.
                global::Pelvazo.Mdx.Parser.Ast.stmt fourth = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(5);
                return global::Pelvazo.Mdx.Parser.Ast.stmt.NewLevelDefinition(level, global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null),
                    third, fourth);
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.GlobalCubeLevelDefReduction4 Instance = new global::Pelvazo.Mdx.Parser.Pars.GlobalCubeLevelDefReduction4();
        }

        /// <summary>
        /// The pattern is 100, so only the label is present.
        /// </summary>
        [Serializable]
        internal sealed class GlobalCubeLevelDefReduction5 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal GlobalCubeLevelDefReduction5()
            {
            }

            /// <summary>
            /// The label arrives as a raw string and is wrapped in a String node so that every part
            /// holds a node. An absent label is a Null node instead.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                global::Pelvazo.Mdx.Parser.Ast.stmt level = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(2);
                // The label is read as a string, not as a node; a non-string value at position 3
                // would throw InvalidCastException.
                string label = (string)parseState.GetInput(3);
                return global::Pelvazo.Mdx.Parser.Ast.stmt.NewLevelDefinition(level, global::Pelvazo.Mdx.Parser.Ast.stmt.NewString(label),
                    global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null), global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null));
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.GlobalCubeLevelDefReduction5 Instance = new global::Pelvazo.Mdx.Parser.Pars.GlobalCubeLevelDefReduction5();
        }

        /// <summary>
        /// The pattern is 101, so the label and the fourth part are present.
        /// </summary>
        [Serializable]
        internal sealed class GlobalCubeLevelDefReduction6 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal GlobalCubeLevelDefReduction6()
            {
            }

            /// <summary>
            /// Reads the level from position 2, the label from position 3 and the fourth part from
            /// position 4. The label is wrapped in a String node and the third part stays Null.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                global::Pelvazo.Mdx.Parser.Ast.stmt level = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(2);
                string label = (string)parseState.GetInput(3);
                // With no third part, the fourth part follows the label directly.
                global::Pelvazo.Mdx.Parser.Ast.stmt fourth = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(4);
                return global::Pelvazo.Mdx.Parser.Ast.stmt.NewLevelDefinition(level, global::Pelvazo.Mdx.Parser.Ast.stmt.NewString(label),
                    global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null), fourth);
            }

            /// <summary>
            /// This is the single shared instance for this variant; like the others, it is created
            /// when the class is first used.
            /// </summary>
            internal static readonly global::Pelvazo.Mdx.Parser.Pars.GlobalCubeLevelDefReduction6 Instance = new global::Pelvazo.Mdx.Parser.Pars.GlobalCubeLevelDefReduction6();
        }

        /// <summary>
        /// The pattern is 110, so the label and the third part are present.
        /// </summary>
        [Serializable]
        internal sealed class GlobalCubeLevelDefReduction7 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal GlobalCubeLevelDefReduction7()
            {
            }

            /// <summary>
            /// With a label at position 3, the third part moves to position 5.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                global::Pelvazo.Mdx.Parser.Ast.stmt level = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(2);
                string label = (string)parseState.GetInput(3);
                // Position 4, between the label and the third part, holds a symbol the action does
                // not read.
                global::Pelvazo.Mdx.Parser.Ast.stmt third = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(5);
                return global::Pelvazo.Mdx.Parser.Ast.stmt.NewLevelDefinition(level, global::Pelvazo.Mdx.Parser.Ast.stmt.NewString(label),
                    third, global::Pelvazo.Mdx.Parser.Ast.stmt.NewNull((Unit)null));
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.GlobalCubeLevelDefReduction7 Instance = new global::Pelvazo.Mdx.Parser.Pars.GlobalCubeLevelDefReduction7();
        }

        /// <summary>
        /// The pattern is 111, so all the optional parts are present.
        /// </summary>
        [Serializable]
        internal sealed class GlobalCubeLevelDefReduction8 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal GlobalCubeLevelDefReduction8()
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
                // Example: level L, label "x", third part T and fourth part F give
                // LevelDefinition(L, String "x", T, F).
                return global::Pelvazo.Mdx.Parser.Ast.stmt.NewLevelDefinition(level, global::Pelvazo.Mdx.Parser.Ast.stmt.NewString(label),
                    third, fourth);
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.GlobalCubeLevelDefReduction8 Instance = new global::Pelvazo.Mdx.Parser.Pars.GlobalCubeLevelDefReduction8();
        }

        /// <summary>
        /// This variant handles a list of level content; the variant below handles a lone string.
        /// Both return a single stmt node.
        /// </summary>
        [Serializable]
        internal sealed class GlobalCubeLevelContentDefReduction1 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal GlobalCubeLevelContentDefReduction1()
            {
            }

            /// <summary>
            /// Reverses a collected list back into source order and wraps it as a single List node.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                // Position 2 holds the newest-first list. For items collected as [c; b; a], the
                // result is List [a; b; c].
                FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> items = (FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>)parseState.GetInput(2);
                return global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(ListModule.Reverse(items));
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.GlobalCubeLevelContentDefReduction1 Instance = new global::Pelvazo.Mdx.Parser.Pars.GlobalCubeLevelContentDefReduction1();
        }

        /// <summary>
        /// This variant handles level content given as a plain string value.
        /// </summary>
        [Serializable]
        internal sealed class GlobalCubeLevelContentDefReduction2 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal GlobalCubeLevelContentDefReduction2()
            {
            }

            /// <summary>
            /// Wraps the string value of the token at position 1 as a node.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                // The token at position 1 carries a string, so the cast is to string rather than
                // to a node.
                string s = (string)parseState.GetInput(1);
                return global::Pelvazo.Mdx.Parser.Ast.stmt.NewString(s);
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.GlobalCubeLevelContentDefReduction2 Instance = new global::Pelvazo.Mdx.Parser.Pars.GlobalCubeLevelContentDefReduction2();
        }

        /// <summary>
        /// The property list uses the same one-item-then-prepend scheme as the level list above.
        /// </summary>
        [Serializable]
        internal sealed class GlobalCubePropertyListReduction1 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal GlobalCubePropertyListReduction1()
            {
            }

            /// <summary>
            /// Starts a new list. It follows the same newest-first scheme as the other list rules,
            /// so it must be reversed before it becomes a List node.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                global::Pelvazo.Mdx.Parser.Ast.stmt item = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(1);
                // Cons onto Empty gives a list of exactly one item.
                return FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(item, FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Empty);
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.GlobalCubePropertyListReduction1 Instance = new global::Pelvazo.Mdx.Parser.Pars.GlobalCubePropertyListReduction1();
        }

        /// <summary>
        /// This is the extension step for property lists.
        /// </summary>
        [Serializable]
        internal sealed class GlobalCubePropertyListReduction2 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal GlobalCubePropertyListReduction2()
            {
            }

            /// <summary>
            /// Prepends onto the list at position 1, so the result stays newest-first.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                // For properties p, q and r the list becomes [p], then [q; p], then [r; q; p].
                FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> items = (FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>)parseState.GetInput(1);
                global::Pelvazo.Mdx.Parser.Ast.stmt item = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(3);
                return FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(item, items);
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.GlobalCubePropertyListReduction2 Instance = new global::Pelvazo.Mdx.Parser.Pars.GlobalCubePropertyListReduction2();
        }

        /// <summary>
        /// This property definition returns the inner node itself rather than wrapping it in a new
        /// node.
        /// </summary>
        [Serializable]
        internal sealed class GlobalCubePropertyDefReduction1 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal GlobalCubePropertyDefReduction1()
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

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.GlobalCubePropertyDefReduction1 Instance = new global::Pelvazo.Mdx.Parser.Pars.GlobalCubePropertyDefReduction1();
        }

        /// <summary>
        /// Grouping lists follow the same scheme: the first item here, and further items prepended
        /// by the rule below.
        /// </summary>
        [Serializable]
        internal sealed class GlobalCubeGroupingListReduction1 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal GlobalCubeGroupingListReduction1()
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

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.GlobalCubeGroupingListReduction1 Instance = new global::Pelvazo.Mdx.Parser.Pars.GlobalCubeGroupingListReduction1();
        }

        [Serializable]
        internal sealed class GlobalCubeGroupingListReduction2 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal GlobalCubeGroupingListReduction2()
            {
            }

            /// <summary>
            /// Prepends onto the list at position 1, so the result stays newest-first.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> items = (FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>)parseState.GetInput(1);
                // The new item is at position 3 and the existing list at position 1; the symbol at
                // position 2 is not read.
                global::Pelvazo.Mdx.Parser.Ast.stmt item = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(3);
                return FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(item, items);
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.GlobalCubeGroupingListReduction2 Instance = new global::Pelvazo.Mdx.Parser.Pars.GlobalCubeGroupingListReduction2();
        }

        /// <summary>
        /// Builds a GroupingEntity from a single leading node and a collected list of items.
        /// </summary>
        [Serializable]
        internal sealed class GlobalCubeGroupingEntityReduction1 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal GlobalCubeGroupingEntityReduction1()
            {
            }

            /// <summary>
            /// The entity at position 2 is kept as is. The items at position 4 were collected
            /// newest-first and are reversed, so the GroupingEntity lists them in source order.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                global::Pelvazo.Mdx.Parser.Ast.stmt entity = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(2);
                // Only the items need reversing; the entity at position 2 is a single node.
                FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> items = (FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>)parseState.GetInput(4);
                // Example: items collected as [y; x] give GroupingEntity(entity, List [x; y]).
                return global::Pelvazo.Mdx.Parser.Ast.stmt.NewGroupingEntity(entity,
                    global::Pelvazo.Mdx.Parser.Ast.stmt.NewList(ListModule.Reverse(items)));
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.GlobalCubeGroupingEntityReduction1 Instance = new global::Pelvazo.Mdx.Parser.Pars.GlobalCubeGroupingEntityReduction1();
        }

        /// <summary>
        /// The mixed grouping list starts with one item and is extended by the rule after it.
        /// </summary>
        [Serializable]
        internal sealed class GlobalCubeGrpMixedListReduction1 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal GlobalCubeGrpMixedListReduction1()
            {
            }

            /// <summary>
            /// Starts the one-item list that the rule below extends newest-first.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                global::Pelvazo.Mdx.Parser.Ast.stmt item = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(1);
                // Like the other list starts, this always yields a list of exactly one item.
                return FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(item, FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Empty);
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.GlobalCubeGrpMixedListReduction1 Instance = new global::Pelvazo.Mdx.Parser.Pars.GlobalCubeGrpMixedListReduction1();
        }

        [Serializable]
        internal sealed class GlobalCubeGrpMixedListReduction2 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal GlobalCubeGrpMixedListReduction2()
            {
            }

            /// <summary>
            /// Prepends the newest item, leaving the reversal to the consuming rule.
            /// </summary>
            public override object Invoke(global::FSharp.Text.Parsing.IParseState parseState)
            {
                FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt> items = (FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>)parseState.GetInput(1);
                // The new item is read from position 3; position 2 holds a symbol the action does
                // not read.
                global::Pelvazo.Mdx.Parser.Ast.stmt item = (global::Pelvazo.Mdx.Parser.Ast.stmt)parseState.GetInput(3);
                // The result stays newest-first, so whichever rule consumes it must reverse it to
                // get source order.
                return FSharpList<global::Pelvazo.Mdx.Parser.Ast.stmt>.Cons(item, items);
            }

            internal static readonly global::Pelvazo.Mdx.Parser.Pars.GlobalCubeGrpMixedListReduction2 Instance = new global::Pelvazo.Mdx.Parser.Pars.GlobalCubeGrpMixedListReduction2();
        }

        [Serializable]
        internal sealed partial class GlobalCubeGrpMixedElementReduction1 : global::Microsoft.FSharp.Core.FSharpFunc<global::FSharp.Text.Parsing.IParseState, object>
        {
            /// <summary>
            /// The internal constructor is marked DebuggerNonUserCode, like the others, so the
            /// debugger steps over it.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal GlobalCubeGrpMixedElementReduction1()
            {
            }
        }

        #endregion
    }
}
