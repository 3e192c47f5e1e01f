/*
 * Supplies the semantic actions for a table-driven parser built on FSharp.Text.Parsing: each
 * nested class is a stateless function that runs when one grammar production is reduced. It reads
 * the values of that production's right-hand-side symbols through IParseState.GetInput, numbered
 * from 1, and returns the node or list that replaces them. Token values arrive as strings and are
 * wrapped into Ast.stmt cases such as strings, numbers and attribute elements, while nonterminal
 * values arrive boxed and are unboxed to Ast.stmt or to an F# list of Ast.stmt. Repeating
 * constructs are built by prepending each new item, so a run of items stays newest-first until an
 * enclosing production reverses it. The classes expose a static Instance so the parser can share
 * one object per action.
 */
using System;
using FSharp.Text.Parsing;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Core.CompilerServices;

namespace Pelvazo.Mdx.Parser
{
    public static partial class Pars
    {
        internal sealed partial class DimensionPropertyListItemReduction2 : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// Builds a two-element List node from a token string at position 1 and an already
            /// reduced node at position 2. For example, token "Key" followed by node R gives List
            /// [AttributeElement "Key"; R]. R is nested as a single element, so a longer chain of
            /// these reductions produces nested List nodes and is not flattened into one list.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                // The cast throws InvalidCastException unless the grammar places a string-valued
                // token at position 1.
                string expr = (string)parseState.GetInput(1);
                Ast.stmt rest = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                // Cons onto Empty fixes the order as attribute first, then rest, which is the
                // order of the input.
                return Ast.stmt.NewList(Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(Ast.stmt.NewAttributeElement(expr), Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(rest, Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Empty)));
            }

            /// <summary>
            /// The class holds no state apart from this field, so one shared instance serves every
            /// reduction of this production.
            /// </summary>
            internal static readonly DimensionPropertyListItemReduction2 Instance = new DimensionPropertyListItemReduction2();
        }

        /// <summary>
        /// Turns a plain string token into a String node, keeping the token text as it is.
        /// </summary>
        [Serializable]
        internal sealed class BaseStringReduction1 : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                // Position 1 is the token's own value, so this production has a single symbol on
                // its right-hand side.
                string str = (string)parseState.GetInput(1);
                return Ast.stmt.NewString(str);
            }

            internal static readonly BaseStringReduction1 Instance = new BaseStringReduction1();
        }

        [Serializable]
        internal sealed class BaseStringReduction2 : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// Wraps an identifier token in a BracketedString node rather than a String node, so
            /// later stages can tell bracketed names apart from plain strings.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string ident = (string)parseState.GetInput(1);
                return Ast.stmt.NewBracketedString(ident);
            }

            internal static readonly BaseStringReduction2 Instance = new BaseStringReduction2();
        }

        [Serializable]
        internal sealed class StringReduction1 : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// Passes the already built node at position 1 through unchanged; UnboxGeneric only
            /// restores its static type from the boxed object the parser stores.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }

            internal static readonly StringReduction1 Instance = new StringReduction1();
        }

        [Serializable]
        internal sealed class StringReduction2 : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// Identical pass-through to StringReduction1, applied to a different alternative of
            /// the same nonterminal.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }

            internal static readonly StringReduction2 Instance = new StringReduction2();
        }

        [Serializable]
        internal sealed class StringReduction3 : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// Wraps the token text in a StringConstant node, which is distinct from the String
            /// node made by BaseStringReduction1 and StringPrimitiveReduction4.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string s = (string)parseState.GetInput(1);
                return Ast.stmt.NewStringConstant(s);
            }

            internal static readonly StringReduction3 Instance = new StringReduction3();
        }

        [Serializable]
        internal sealed class StringReduction4 : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// Same StringConstant wrapping as StringReduction3, for another alternative of the
            /// same nonterminal.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string s = (string)parseState.GetInput(1);
                return Ast.stmt.NewStringConstant(s);
            }

            internal static readonly StringReduction4 Instance = new StringReduction4();
        }

        [Serializable]
        internal sealed class QuotedExpressionReduction1 : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// A bare string token in quoted-expression position becomes a StringConstant node with
            /// no QuotedExpr wrapper around it.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string s = (string)parseState.GetInput(1);
                return Ast.stmt.NewStringConstant(s);
            }

            internal static readonly QuotedExpressionReduction1 Instance = new QuotedExpressionReduction1();
        }

        [Serializable]
        internal sealed class QuotedExpressionReduction2 : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// Wraps the inner expression at position 2 in a QuotedExpr node. The two delimiter
            /// tokens at positions 1 and 3 are read, but the node always records a single quote as
            /// its delimiter whatever their text.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string openQuote = (string)parseState.GetInput(1);
                Ast.stmt expr = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                string closeQuote = (string)parseState.GetInput(3);
                // The inner expression is kept as one node; compare QuotedExpressionReduction3,
                // which wraps several items in an AttributeList.
                return Ast.stmt.NewQuotedExpr("'", expr);
            }

            internal static readonly QuotedExpressionReduction2 Instance = new QuotedExpressionReduction2();
        }

        [Serializable]
        internal sealed class QuotedExpressionReduction3 : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// Handles a quoted run of several items. The first item comes from position 2 and the
            /// rest from position 3, where they are held newest-first. Reversing the rest and then
            /// prepending the first item restores source order: with items a, b, c the rest list is
            /// [c; b], it reverses to [b; c], and the AttributeList becomes [a; b; c].
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string openQuote = (string)parseState.GetInput(1);
                Ast.stmt first = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                Microsoft.FSharp.Collections.FSharpList<Ast.stmt> rest = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Microsoft.FSharp.Collections.FSharpList<Ast.stmt>>(parseState.GetInput(3));
                string closeQuote = (string)parseState.GetInput(4);
                // The first item has to be prepended after the reverse; putting it inside the
                // reversed list would move it to the end.
                return Ast.stmt.NewQuotedExpr("'", Ast.stmt.NewAttributeList(Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(first, Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(rest))));
            }

            internal static readonly QuotedExpressionReduction3 Instance = new QuotedExpressionReduction3();
        }

        [Serializable]
        internal sealed class QuotedExpressionReduction4 : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// Quotes a raw string token. The text at position 2 becomes a String node inside a
            /// QuotedExpr that uses the single-quote delimiter.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string openQuote = (string)parseState.GetInput(1);
                string str = (string)parseState.GetInput(2);
                string closeQuote = (string)parseState.GetInput(3);
                return Ast.stmt.NewQuotedExpr("'", Ast.stmt.NewString(str));
            }

            internal static readonly QuotedExpressionReduction4 Instance = new QuotedExpressionReduction4();
        }

        [Serializable]
        internal sealed class QuotedExpressionReduction5 : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// Produces the same shape as QuotedExpressionReduction2, a single-quote QuotedExpr
            /// around the node at position 2, for a different production.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string openQuote = (string)parseState.GetInput(1);
                Ast.stmt expr = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                string closeQuote = (string)parseState.GetInput(3);
                return Ast.stmt.NewQuotedExpr("'", expr);
            }

            internal static readonly QuotedExpressionReduction5 Instance = new QuotedExpressionReduction5();
        }

        [Serializable]
        internal sealed class StringSeriesReduction1 : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// Starts a series: a single node becomes a one-element list that
            /// StringSeriesReduction2 then grows.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                Ast.stmt item = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
                return Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(item, Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Empty);
            }

            internal static readonly StringSeriesReduction1 Instance = new StringSeriesReduction1();
        }

        [Serializable]
        internal sealed class StringSeriesReduction2 : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// Grows a series by prepending the new item at position 2 to the list at position 1.
            /// Prepending keeps each step constant-time but leaves the list newest-first: items a,
            /// b, c give [c; b; a]. Consumers such as QuotedExpressionReduction3 reverse it back.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                Microsoft.FSharp.Collections.FSharpList<Ast.stmt> items = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Microsoft.FSharp.Collections.FSharpList<Ast.stmt>>(parseState.GetInput(1));
                Ast.stmt item = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                return Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(item, items);
            }

            internal static readonly StringSeriesReduction2 Instance = new StringSeriesReduction2();
        }

        [Serializable]
        internal sealed class StringPrimitiveReduction1 : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// Wraps a token as an AttributeElement node, the same case
            /// DimensionPropertyListItemReduction2 uses for its first element.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string expr = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(expr);
            }

            internal static readonly StringPrimitiveReduction1 Instance = new StringPrimitiveReduction1();
        }

        [Serializable]
        internal sealed class StringPrimitiveReduction2 : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// Same AttributeElement wrapping as StringPrimitiveReduction1, for another alternative
            /// of the same nonterminal.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string expr = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(expr);
            }

            internal static readonly StringPrimitiveReduction2 Instance = new StringPrimitiveReduction2();
        }

        [Serializable]
        internal sealed class StringPrimitiveReduction3 : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// Numeric tokens arrive as strings and are stored in a Number node as text, with no
            /// numeric conversion at this stage, so no range or format check happens here.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string num = (string)parseState.GetInput(1);
                return Ast.stmt.NewNumber(num);
            }

            internal static readonly StringPrimitiveReduction3 Instance = new StringPrimitiveReduction3();
        }

        [Serializable]
        internal sealed class StringPrimitiveReduction4 : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// Wraps a string token as a String node, as BaseStringReduction1 does.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string str = (string)parseState.GetInput(1);
                return Ast.stmt.NewString(str);
            }

            internal static readonly StringPrimitiveReduction4 Instance = new StringPrimitiveReduction4();
        }

        [Serializable]
        internal sealed class StringPrimitiveReduction5 : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// Passes an already built node through unchanged.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }

            internal static readonly StringPrimitiveReduction5 Instance = new StringPrimitiveReduction5();
        }

        [Serializable]
        internal sealed class StringPrimitiveReduction6 : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// Reads no input and always yields a String node holding "%", whatever the token text
            /// was.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                return Ast.stmt.NewString("%");
            }

            internal static readonly StringPrimitiveReduction6 Instance = new StringPrimitiveReduction6();
        }

        [Serializable]
        internal sealed class NumberReduction1 : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// Stores the numeric token's text in a Number node without parsing it, matching
            /// StringPrimitiveReduction3.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string num = (string)parseState.GetInput(1);
                return Ast.stmt.NewNumber(num);
            }

            internal static readonly NumberReduction1 Instance = new NumberReduction1();
        }

        [Serializable]
        internal sealed class AssignmentExpressionReduction1 : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// Builds an "=" Operation from the nodes at positions 1 and 3. Position 2 holds the
            /// operator token, which is skipped because the operator text is fixed here.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                Ast.stmt lhs = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
                Ast.stmt rhs = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
                return Ast.stmt.NewOperation("=", lhs, rhs);
            }

            internal static readonly AssignmentExpressionReduction1 Instance = new AssignmentExpressionReduction1();
        }

        [Serializable]
        internal sealed class ExpressionListReduction1 : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// Starts an expression list with a single item; ExpressionListReduction2 prepends
            /// later items.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                Ast.stmt item = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
                return Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(item, Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Empty);
            }

            internal static readonly ExpressionListReduction1 Instance = new ExpressionListReduction1();
        }

        [Serializable]
        internal sealed class ExpressionListReduction2 : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// Appends an item to an expression list by prepending it. The item comes from position
            /// 3 because position 2 holds a separator token. The result is newest-first: a, b, c
            /// accumulate to [c; b; a].
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                Microsoft.FSharp.Collections.FSharpList<Ast.stmt> items = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Microsoft.FSharp.Collections.FSharpList<Ast.stmt>>(parseState.GetInput(1));
                Ast.stmt item = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
                return Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(item, items);
            }

            internal static readonly ExpressionListReduction2 Instance = new ExpressionListReduction2();
        }

        [Serializable]
        internal sealed class ExpressionNoAsReduction1 : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// Each ExpressionNoAs alternative forwards the single node at position 1 unchanged, so
            /// each alternative keeps the tree its sub-rule built.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }

            internal static readonly ExpressionNoAsReduction1 Instance = new ExpressionNoAsReduction1();
        }

        [Serializable]
        internal sealed class ExpressionNoAsReduction2 : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                // Forwards the node at position 1 unchanged, as ExpressionNoAsReduction1 does.
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }

            internal static readonly ExpressionNoAsReduction2 Instance = new ExpressionNoAsReduction2();
        }

        [Serializable]
        internal sealed class ExpressionNoAsReduction3 : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                // Forwards the node at position 1 unchanged, as ExpressionNoAsReduction1 does.
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }

            internal static readonly ExpressionNoAsReduction3 Instance = new ExpressionNoAsReduction3();
        }

        [Serializable]
        internal sealed class ExpressionNoAsReduction4 : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                // Forwards the node at position 1 unchanged, as ExpressionNoAsReduction1 does.
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }

            internal static readonly ExpressionNoAsReduction4 Instance = new ExpressionNoAsReduction4();
        }

        [Serializable]
        internal sealed class ExpressionNoAsReduction5 : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                // Forwards the node at position 1 unchanged, as ExpressionNoAsReduction1 does.
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }

            internal static readonly ExpressionNoAsReduction5 Instance = new ExpressionNoAsReduction5();
        }

        [Serializable]
        internal sealed class ExpressionNoAsReduction6 : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                // Forwards the node at position 1 unchanged, as ExpressionNoAsReduction1 does.
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }

            internal static readonly ExpressionNoAsReduction6 Instance = new ExpressionNoAsReduction6();
        }

        [Serializable]
        internal sealed class ExpressionNoAsReduction7 : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                // Forwards the node at position 1 unchanged, as ExpressionNoAsReduction1 does.
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }

            internal static readonly ExpressionNoAsReduction7 Instance = new ExpressionNoAsReduction7();
        }

        [Serializable]
        internal sealed class ExpressionNoAsReduction8 : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                // Forwards the node at position 1 unchanged, as ExpressionNoAsReduction1 does.
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }

            internal static readonly ExpressionNoAsReduction8 Instance = new ExpressionNoAsReduction8();
        }

        [Serializable]
        internal sealed class ExpressionNoAsReduction9 : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                // Forwards the node at position 1 unchanged, as ExpressionNoAsReduction1 does.
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }

            internal static readonly ExpressionNoAsReduction9 Instance = new ExpressionNoAsReduction9();
        }

        [Serializable]
        internal sealed class ExpressionReduction1 : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                // Forwards an expression unchanged when there is no "AS" suffix.
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }

            internal static readonly ExpressionReduction1 Instance = new ExpressionReduction1();
        }

        [Serializable]
        internal sealed class ExpressionReduction2 : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                // Builds an "AS" Operation from the expression at position 1 and the node at
                // position 3, skipping the keyword token at position 2. The left operand is the
                // expression being named.
                Ast.stmt lhs = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
                Ast.stmt rhs = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
                return Ast.stmt.NewOperation("AS", lhs, rhs);
            }

            internal static readonly ExpressionReduction2 Instance = new ExpressionReduction2();
        }

        [Serializable]
        internal sealed class SetReduction1 : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                // Reads no inputs and returns a SetList with an empty list for a production that
                // has no items.
                return Ast.stmt.NewSetList(Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Empty);
            }

            internal static readonly SetReduction1 Instance = new SetReduction1();
        }

        [Serializable]
        internal sealed class SetReduction2 : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                // The item list sits at position 2, after an opening token, and arrives
                // newest-first from ExpressionListReduction2. Reversing it restores source order,
                // so items a, b, c stored as [c; b; a] become SetList [a; b; c].
                Microsoft.FSharp.Collections.FSharpList<Ast.stmt> items = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Microsoft.FSharp.Collections.FSharpList<Ast.stmt>>(parseState.GetInput(2));
                return Ast.stmt.NewSetList(Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(items));
            }

            internal static readonly SetReduction2 Instance = new SetReduction2();
        }

        [Serializable]
        internal sealed class SetReduction3 : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                // Builds a MemberFunction from the symbols at positions 1 and 3, passing them in
                // swapped order: the node at position 3 is the first argument and the node at
                // position 1 the second.
                Ast.stmt lhs = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
                Ast.stmt rhs = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
                return Ast.stmt.NewMemberFunction(rhs, lhs);
            }

            internal static readonly SetReduction3 Instance = new SetReduction3();
        }

        [Serializable]
        internal sealed class TupleReduction1 : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                // Reverses the newest-first list at position 2 and wraps it first in a List node
                // and then in a Parenthesis node, so the tree keeps the grouping and the source
                // order of the items.
                Microsoft.FSharp.Collections.FSharpList<Ast.stmt> items = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Microsoft.FSharp.Collections.FSharpList<Ast.stmt>>(parseState.GetInput(2));
                return Ast.stmt.NewParenthesis(Ast.stmt.NewList(Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(items)));
            }

            internal static readonly TupleReduction1 Instance = new TupleReduction1();
        }

        [Serializable]
        internal sealed class TupleReduction2 : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                // Same swapped-argument MemberFunction construction as SetReduction3: the node at
                // position 3 comes first and the node at position 1 second.
                Ast.stmt lhs = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
                Ast.stmt rhs = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
                return Ast.stmt.NewMemberFunction(rhs, lhs);
            }

            internal static readonly TupleReduction2 Instance = new TupleReduction2();
        }

        [Serializable]
        internal sealed class CurrentCubeStringExpressionReduction1 : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                // Prepends a String node built from the token at position 1 to the list of parts
                // at position 3 and wraps the result in a StringExpression. The parts list is used
                // in the order it arrives, without a reverse. For token "x" and parts [p; q], the
                // result is StringExpression [String "x"; p; q].
                string str = (string)parseState.GetInput(1);
                Microsoft.FSharp.Collections.FSharpList<Ast.stmt> parts = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Microsoft.FSharp.Collections.FSharpList<Ast.stmt>>(parseState.GetInput(3));
                return Ast.stmt.NewStringExpression(Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(Ast.stmt.NewString(str), parts));
            }

            internal static readonly CurrentCubeStringExpressionReduction1 Instance = new CurrentCubeStringExpressionReduction1();
        }

        [Serializable]
        internal sealed class PreFunctionReduction1 : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                // Forwards the node at position 1 unchanged.
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }

            internal static readonly PreFunctionReduction1 Instance = new PreFunctionReduction1();
        }

        [Serializable]
        internal sealed partial class PreFunctionReduction2 : FSharpFunc<IParseState, object>
        {
        }
    }
}
