/*
 * Turns completed grammar rules for MDX set and time functions into syntax-tree nodes. Each nested
 * class is a parser reduction action with no fields. It reads the values the parser has already
 * bound to the rule's symbols through IParseState and returns an Ast.stmt.NewFunction node that
 * pairs a function kind with an argument list. Two private helpers do the shared work. ArgumentsOf
 * pulls the argument list from symbol 3, and ArgumentsWithAttributeOf also appends the string from
 * symbol 5 as a trailing attribute element. The Empty variants never touch the parse state and
 * build a node with no arguments.
 */
using System;
using FSharp.Text.Parsing;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Pelvazo.Mdx.Parser
{
    public static partial class Pars
    {
        /// <summary>
        /// Reads the value stored for the third symbol of the matched rule and unboxes it to a
        /// statement list. That value must already be an FSharpList&lt;Ast.stmt&gt;, or the unbox
        /// throws. The list comes back in its stored order, and each caller decides whether to
        /// reverse it.
        /// </summary>
        private static FSharpList<Ast.stmt> ArgumentsOf(IParseState parseState)
        {
            return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
        }

        /// <summary>
        /// Builds the argument list for the attribute-bearing rule forms. The arguments come from
        /// symbol 3 and the attribute text comes from symbol 5, so any rule bound to an action that
        /// uses this helper must place its values at those two positions.
        /// </summary>
        private static FSharpList<Ast.stmt> ArgumentsWithAttributeOf(IParseState parseState)
        {
            FSharpList<Ast.stmt> arguments = ArgumentsOf(parseState);
            // This is a plain reference cast. Symbol 5 must hold a string, and any other boxed
            // type throws InvalidCastException here.
            string attribute = (string)parseState.GetInput(5);
            // Prepending and then reversing puts the attribute last and flips the stored
            // arguments. For example, stored [b; a] with attribute s becomes [AttributeElement s;
            // b; a], and then [a; b; AttributeElement s]. Reversing first and prepending
            // afterwards would leave the attribute at the front.
            return ListModule.Reverse(FSharpList<Ast.stmt>.Cons(Ast.stmt.NewAttributeElement(attribute), arguments));
        }

        [Serializable]
        internal sealed class MeasureGroupMeasuresReduction : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// The action has no fields, so one shared Instance can serve every reduction of its
            /// rule. Each class in this file follows the same pattern.
            /// </summary>
            internal static readonly MeasureGroupMeasuresReduction Instance = new MeasureGroupMeasuresReduction();

            internal MeasureGroupMeasuresReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                // Reversing the stored list gives the node its argument order. A stored [c; b; a]
                // becomes [a; b; c], a single-item list is unchanged, and an empty list stays
                // empty.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionMeasureGroupMeasures(null), ListModule.Reverse(ArgumentsOf(parseState)));
            }
        }

        [Serializable]
        internal sealed class NameToSetReduction : FSharpFunc<IParseState, object>
        {
            internal static readonly NameToSetReduction Instance = new NameToSetReduction();

            internal NameToSetReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                // Only the function kind differs from the measure-group action. The arguments
                // still come from symbol 3 in reversed order.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionNameToSet(null), ListModule.Reverse(ArgumentsOf(parseState)));
            }
        }

        [Serializable]
        internal sealed class NonEmptyCrossjoinReduction : FSharpFunc<IParseState, object>
        {
            internal static readonly NonEmptyCrossjoinReduction Instance = new NonEmptyCrossjoinReduction();

            internal NonEmptyCrossjoinReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                // The node carries every argument from the stored list, whatever its length. This
                // action does not check how many arguments there are.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionNonEmptyCrossjoin(null), ListModule.Reverse(ArgumentsOf(parseState)));
            }
        }

        [Serializable]
        internal sealed class OrderReduction : FSharpFunc<IParseState, object>
        {
            internal static readonly OrderReduction Instance = new OrderReduction();

            internal OrderReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                // This is the plain Order form with no attribute symbol. Only symbol 3 is read, so
                // the rule bound here needs nothing at position 5.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionOrder(null), ListModule.Reverse(ArgumentsOf(parseState)));
            }
        }

        /// <summary>
        /// OrderWithAttributeReduction1 through OrderWithAttributeReduction4 share one body. Each
        /// produces an Order node whose last argument is the attribute element.
        /// </summary>
        [Serializable]
        internal sealed class OrderWithAttributeReduction1 : FSharpFunc<IParseState, object>
        {
            internal static readonly OrderWithAttributeReduction1 Instance = new OrderWithAttributeReduction1();

            internal OrderWithAttributeReduction1()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionOrder(null), ArgumentsWithAttributeOf(parseState));
            }
        }

        [Serializable]
        internal sealed class OrderWithAttributeReduction2 : FSharpFunc<IParseState, object>
        {
            internal static readonly OrderWithAttributeReduction2 Instance = new OrderWithAttributeReduction2();

            internal OrderWithAttributeReduction2()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                // This body matches OrderWithAttributeReduction1 exactly, so the same symbol
                // positions, 3 and 5, must hold for the rule bound to this action.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionOrder(null), ArgumentsWithAttributeOf(parseState));
            }
        }

        [Serializable]
        internal sealed class OrderWithAttributeReduction3 : FSharpFunc<IParseState, object>
        {
            internal static readonly OrderWithAttributeReduction3 Instance = new OrderWithAttributeReduction3();

            internal OrderWithAttributeReduction3()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                // This body is identical to the other attribute variants of Order. A stored [b; a]
                // with attribute s yields the arguments [a; b; AttributeElement s].
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionOrder(null), ArgumentsWithAttributeOf(parseState));
            }
        }

        [Serializable]
        internal sealed class OrderWithAttributeReduction4 : FSharpFunc<IParseState, object>
        {
            internal static readonly OrderWithAttributeReduction4 Instance = new OrderWithAttributeReduction4();

            internal OrderWithAttributeReduction4()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                // This is the last of the four Order attribute variants. Any change to the
                // argument order belongs in ArgumentsWithAttributeOf, where it reaches all four at
                // once.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionOrder(null), ArgumentsWithAttributeOf(parseState));
            }
        }

        [Serializable]
        internal sealed class PeriodsToDateEmptyReduction : FSharpFunc<IParseState, object>
        {
            internal static readonly PeriodsToDateEmptyReduction Instance = new PeriodsToDateEmptyReduction();

            internal PeriodsToDateEmptyReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                // The parse state is ignored and the shared empty list is used, which gives a
                // PeriodsToDate call with zero arguments. Because no symbol is read, the bound
                // rule may lack an argument symbol entirely.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionPeriodsToDate(null), FSharpList<Ast.stmt>.Empty);
            }
        }

        [Serializable]
        internal sealed class PeriodsToDateReduction : FSharpFunc<IParseState, object>
        {
            internal static readonly PeriodsToDateReduction Instance = new PeriodsToDateReduction();

            internal PeriodsToDateReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                // This is the argument-bearing counterpart of PeriodsToDateEmptyReduction. The
                // list at symbol 3 is reversed like in the other plain actions.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionPeriodsToDate(null), ListModule.Reverse(ArgumentsOf(parseState)));
            }
        }

        [Serializable]
        internal sealed class QtdEmptyReduction : FSharpFunc<IParseState, object>
        {
            internal static readonly QtdEmptyReduction Instance = new QtdEmptyReduction();

            internal QtdEmptyReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                // Like the other Empty actions, this reads nothing from the parse state and yields
                // a Qtd node with an empty argument list.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionQtd(null), FSharpList<Ast.stmt>.Empty);
            }
        }

        [Serializable]
        internal sealed class QtdReduction : FSharpFunc<IParseState, object>
        {
            internal static readonly QtdReduction Instance = new QtdReduction();

            internal QtdReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                // When arguments are present, the Qtd node gets them from symbol 3 with the stored
                // order flipped.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionQtd(null), ListModule.Reverse(ArgumentsOf(parseState)));
            }
        }

        [Serializable]
        internal sealed class StripCalculatedMembersReduction : FSharpFunc<IParseState, object>
        {
            internal static readonly StripCalculatedMembersReduction Instance = new StripCalculatedMembersReduction();

            internal StripCalculatedMembersReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                // This follows the plain pattern. The node kind is StripCalculatedMembers, and the
                // arguments are the reversed list from symbol 3.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionStripCalculatedMembers(null), ListModule.Reverse(ArgumentsOf(parseState)));
            }
        }

        [Serializable]
        internal sealed class StrToSetReduction : FSharpFunc<IParseState, object>
        {
            internal static readonly StrToSetReduction Instance = new StrToSetReduction();

            internal StrToSetReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                // This is the StrToSet form without an attribute. The form with an attribute is
                // handled by StrToSetWithAttributeReduction below.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionStrToSet(null), ListModule.Reverse(ArgumentsOf(parseState)));
            }
        }

        [Serializable]
        internal sealed class StrToSetWithAttributeReduction : FSharpFunc<IParseState, object>
        {
            internal static readonly StrToSetWithAttributeReduction Instance = new StrToSetWithAttributeReduction();

            internal StrToSetWithAttributeReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                // The attribute string from symbol 5 ends up after all the ordinary StrToSet
                // arguments, because ArgumentsWithAttributeOf prepends it before reversing.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionStrToSet(null), ArgumentsWithAttributeOf(parseState));
            }
        }

        [Serializable]
        internal sealed class SubsetReduction : FSharpFunc<IParseState, object>
        {
            internal static readonly SubsetReduction Instance = new SubsetReduction();

            internal SubsetReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                // Subset uses the plain pattern. For example, a stored list of three items comes
                // out in the opposite order as the node's three arguments.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionSubset(null), ListModule.Reverse(ArgumentsOf(parseState)));
            }
        }

        [Serializable]
        internal sealed class TailReduction : FSharpFunc<IParseState, object>
        {
            internal static readonly TailReduction Instance = new TailReduction();

            internal TailReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                // Tail uses the plain pattern. Nothing here inspects the argument count, so a
                // single-item list passes through unchanged.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionTail(null), ListModule.Reverse(ArgumentsOf(parseState)));
            }
        }

        [Serializable]
        internal sealed class ToggleDrillStateReduction : FSharpFunc<IParseState, object>
        {
            internal static readonly ToggleDrillStateReduction Instance = new ToggleDrillStateReduction();

            internal ToggleDrillStateReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                // This is the ToggleDrillState form without an attribute. Only symbol 3 is read.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionToggleDrillState(null), ListModule.Reverse(ArgumentsOf(parseState)));
            }
        }

        [Serializable]
        internal sealed class ToggleDrillStateWithAttributeReduction : FSharpFunc<IParseState, object>
        {
            internal static readonly ToggleDrillStateWithAttributeReduction Instance = new ToggleDrillStateWithAttributeReduction();

            internal ToggleDrillStateWithAttributeReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                // This is the attribute form of ToggleDrillState. The trailing AttributeElement is
                // built from the string at symbol 5.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionToggleDrillState(null), ArgumentsWithAttributeOf(parseState));
            }
        }

        [Serializable]
        internal sealed class TopCountReduction : FSharpFunc<IParseState, object>
        {
            internal static readonly TopCountReduction Instance = new TopCountReduction();

            internal TopCountReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                // TopCount, TopPercent and TopSum differ only in the function kind they pass to
                // NewFunction. Each one reverses the list from symbol 3.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionTopCount(null), ListModule.Reverse(ArgumentsOf(parseState)));
            }
        }

        [Serializable]
        internal sealed class TopPercentReduction : FSharpFunc<IParseState, object>
        {
            internal static readonly TopPercentReduction Instance = new TopPercentReduction();

            internal TopPercentReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                // This has the same argument handling as TopCountReduction, with TopPercent as the
                // function kind.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionTopPercent(null), ListModule.Reverse(ArgumentsOf(parseState)));
            }
        }

        [Serializable]
        internal sealed class TopSumReduction : FSharpFunc<IParseState, object>
        {
            internal static readonly TopSumReduction Instance = new TopSumReduction();

            internal TopSumReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                // This has the same argument handling as TopCountReduction, with TopSum as the
                // function kind.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionTopSum(null), ListModule.Reverse(ArgumentsOf(parseState)));
            }
        }

        [Serializable]
        internal sealed class UnionReduction : FSharpFunc<IParseState, object>
        {
            internal static readonly UnionReduction Instance = new UnionReduction();

            internal UnionReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                // All items in the stored list become Union arguments in reversed order, and none
                // are dropped or merged here.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionUnion(null), ListModule.Reverse(ArgumentsOf(parseState)));
            }
        }

        [Serializable]
        internal sealed class UnionWithAttributeReduction : FSharpFunc<IParseState, object>
        {
            internal static readonly UnionWithAttributeReduction Instance = new UnionWithAttributeReduction();

            internal UnionWithAttributeReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                // This is the attribute form of Union. A stored [c; b; a] with attribute s becomes
                // [a; b; c; AttributeElement s].
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionUnion(null), ArgumentsWithAttributeOf(parseState));
            }
        }

        [Serializable]
        internal sealed class UnorderReduction : FSharpFunc<IParseState, object>
        {
            internal static readonly UnorderReduction Instance = new UnorderReduction();

            internal UnorderReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                // Unorder uses the plain pattern. An empty stored list gives an Unorder node with
                // no arguments.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionUnorder(null), ListModule.Reverse(ArgumentsOf(parseState)));
            }
        }

        [Serializable]
        internal sealed class VisualTotalsReduction : FSharpFunc<IParseState, object>
        {
            internal static readonly VisualTotalsReduction Instance = new VisualTotalsReduction();

            internal VisualTotalsReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                // VisualTotals uses the plain pattern. The arguments are the reversed list from
                // symbol 3.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionVisualTotals(null), ListModule.Reverse(ArgumentsOf(parseState)));
            }
        }

        [Serializable]
        internal sealed class WtdEmptyReduction : FSharpFunc<IParseState, object>
        {
            internal static readonly WtdEmptyReduction Instance = new WtdEmptyReduction();

            internal WtdEmptyReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                // This is the zero-argument Wtd form. It reads no symbol, and every call returns a
                // node with the shared empty list.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionWtd(null), FSharpList<Ast.stmt>.Empty);
            }
        }

        [Serializable]
        internal sealed class WtdReduction : FSharpFunc<IParseState, object>
        {
            internal static readonly WtdReduction Instance = new WtdReduction();

            internal WtdReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                // This is the Wtd form with an argument list. The arguments come from symbol 3,
                // reversed.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionWtd(null), ListModule.Reverse(ArgumentsOf(parseState)));
            }
        }

        [Serializable]
        internal sealed class YtdEmptyReduction : FSharpFunc<IParseState, object>
        {
            internal static readonly YtdEmptyReduction Instance = new YtdEmptyReduction();

            internal YtdEmptyReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                // This is the zero-argument Ytd form. It works the same way as QtdEmptyReduction
                // and WtdEmptyReduction, with Ytd as the function kind.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionYtd(null), FSharpList<Ast.stmt>.Empty);
            }
        }

        [Serializable]
        internal sealed class YtdReduction : FSharpFunc<IParseState, object>
        {
            internal static readonly YtdReduction Instance = new YtdReduction();

            internal YtdReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                // This is the Ytd form with an argument list. The stored [b; a] becomes the
                // arguments [a; b].
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionYtd(null), ListModule.Reverse(ArgumentsOf(parseState)));
            }
        }

        [Serializable]
        internal sealed class AggregateReduction : FSharpFunc<IParseState, object>
        {
            internal static readonly AggregateReduction Instance = new AggregateReduction();

            internal AggregateReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                // Aggregate uses the plain pattern. The list at symbol 3 must be an
                // FSharpList<Ast.stmt>, or ArgumentsOf throws before any node is built.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionAggregate(null), ListModule.Reverse(ArgumentsOf(parseState)));
            }
        }
    }
}
