using System;
using FSharp.Text.Parsing;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Core.CompilerServices;

namespace Pelvazo.Mdx.Parser
{
    public static partial class Pars
    {
        internal sealed partial class ye : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                // GetInput counts the rule's matched symbols from 1, so input 1 is the first
                // symbol on the right-hand side.
                string expr = (string)parseState.GetInput(1);
                Ast.stmt rest = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                // Builds a two-element List [AttributeElement(expr); rest]. rest is nested as-is,
                // not spliced in, so a chain of these gives nested Lists rather than one flat
                // list.
                return Ast.stmt.NewList(Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(Ast.stmt.NewAttributeElement(expr), Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(rest, Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Empty)));
            }

            /// <summary>
            /// Actions hold no state, so one shared instance per action is reused for every
            /// reduction.
            /// </summary>
            internal static readonly ye dpf = new ye();
        }

        [Serializable]
        internal sealed class yf : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                string str = (string)parseState.GetInput(1);
                return Ast.stmt.NewString(str);
            }

            internal static readonly yf dpg = new yf();
        }

        [Serializable]
        internal sealed class yg : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                string ident = (string)parseState.GetInput(1);
                return Ast.stmt.NewBracketedString(ident);
            }

            internal static readonly yg dph = new yg();
        }

        [Serializable]
        internal sealed class yh : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                // A single-symbol rule passes its child node up unchanged. The unbox only fixes
                // the static type and builds nothing new.
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }

            internal static readonly yh dpi = new yh();
        }

        [Serializable]
        internal sealed class yi : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }

            internal static readonly yi dpj = new yi();
        }

        [Serializable]
        internal sealed class yj : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                string s = (string)parseState.GetInput(1);
                // This and the next two actions build identical StringConstant nodes from
                // different matched symbols, so later stages cannot tell which one matched.
                return Ast.stmt.NewStringConstant(s);
            }

            internal static readonly yj dpk = new yj();
        }

        [Serializable]
        internal sealed class yk : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                string s = (string)parseState.GetInput(1);
                return Ast.stmt.NewStringConstant(s);
            }

            internal static readonly yk dpl = new yk();
        }

        [Serializable]
        internal sealed class yl : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                string s = (string)parseState.GetInput(1);
                return Ast.stmt.NewStringConstant(s);
            }

            internal static readonly yl dpm = new yl();
        }

        [Serializable]
        internal sealed class ym : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                string openQuote = (string)parseState.GetInput(1);
                Ast.stmt expr = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                string closeQuote = (string)parseState.GetInput(3);
                // The node always records a single quote as its delimiter. openQuote and
                // closeQuote are read, but their text never reaches the node. The other
                // quoted-expression actions behave the same way.
                return Ast.stmt.NewQuotedExpr("'", expr);
            }

            internal static readonly ym dpn = new ym();
        }

        [Serializable]
        internal sealed class yn : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                string openQuote = (string)parseState.GetInput(1);
                Ast.stmt first = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                Microsoft.FSharp.Collections.FSharpList<Ast.stmt> rest = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Microsoft.FSharp.Collections.FSharpList<Ast.stmt>>(parseState.GetInput(3));
                string closeQuote = (string)parseState.GetInput(4);
                // The tail is reversed before the first item is put in front, so a prepend-built
                // tail [c; b] after a gives [a; b; c]. Without the reverse, every element after
                // the first would come out backwards.
                return Ast.stmt.NewQuotedExpr("'", Ast.stmt.NewAttributeList(Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(first, Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(rest))));
            }

            internal static readonly yn dpo = new yn();
        }

        [Serializable]
        internal sealed class yo : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                string openQuote = (string)parseState.GetInput(1);
                string str = (string)parseState.GetInput(2);
                string closeQuote = (string)parseState.GetInput(3);
                // Only the bare text between the quotes is kept, wrapped in a String node inside
                // the QuotedExpr.
                return Ast.stmt.NewQuotedExpr("'", Ast.stmt.NewString(str));
            }

            internal static readonly yo dpp = new yo();
        }

        [Serializable]
        internal sealed class yp : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                string openQuote = (string)parseState.GetInput(1);
                Ast.stmt expr = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                string closeQuote = (string)parseState.GetInput(3);
                return Ast.stmt.NewQuotedExpr("'", expr);
            }

            internal static readonly yp dpq = new yp();
        }

        [Serializable]
        internal sealed class yq : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                Ast.stmt item = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
                // Starts a prepend-built list with its first item. A one-item list is already in
                // order.
                return Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(item, Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Empty);
            }

            internal static readonly yq dpr = new yq();
        }

        [Serializable]
        internal sealed class yr : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                Microsoft.FSharp.Collections.FSharpList<Ast.stmt> items = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Microsoft.FSharp.Collections.FSharpList<Ast.stmt>>(parseState.GetInput(1));
                Ast.stmt item = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                // Prepends instead of appending, so the list grows newest-first: after x, y, z it
                // holds [z; y; x]. Rules that use this list must reverse it to get source order
                // back.
                return Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(item, items);
            }

            internal static readonly yr dps = new yr();
        }

        [Serializable]
        internal sealed class ys : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                string expr = (string)parseState.GetInput(1);
                // AttributeElement stores the raw matched text, and its content is not parsed
                // further here.
                return Ast.stmt.NewAttributeElement(expr);
            }

            internal static readonly ys dpt = new ys();
        }

        [Serializable]
        internal sealed class yt : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                string expr = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(expr);
            }

            internal static readonly yt dpu = new yt();
        }

        [Serializable]
        internal sealed class yu : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                string num = (string)parseState.GetInput(1);
                // The number stays as its matched text. No numeric conversion happens here, so
                // out-of-range literals are not rejected at this point.
                return Ast.stmt.NewNumber(num);
            }

            internal static readonly yu dpv = new yu();
        }

        [Serializable]
        internal sealed class yv : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                string str = (string)parseState.GetInput(1);
                return Ast.stmt.NewString(str);
            }

            internal static readonly yv dpw = new yv();
        }

        [Serializable]
        internal sealed class yw : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }

            internal static readonly yw dpx = new yw();
        }

        [Serializable]
        internal sealed class yx : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                // Ignores the matched input entirely and always yields the string "%".
                return Ast.stmt.NewString("%");
            }

            internal static readonly yx dpy = new yx();
        }

        [Serializable]
        internal sealed class yy : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                string num = (string)parseState.GetInput(1);
                // Like the other number action, this keeps the literal text unconverted.
                return Ast.stmt.NewNumber(num);
            }

            internal static readonly yy dpz = new yy();
        }

        [Serializable]
        internal sealed class yz : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                Ast.stmt lhs = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
                Ast.stmt rhs = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
                // Input 2 is the operator token and is skipped. The operator text in the node is
                // fixed, not taken from the input.
                return Ast.stmt.NewOperation("=", lhs, rhs);
            }

            internal static readonly yz dqa = new yz();
        }

        [Serializable]
        internal sealed class za : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                Ast.stmt item = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
                // Starts the separated list the same way, with a single item and no separator yet.
                return Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(item, Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Empty);
            }

            internal static readonly za dqb = new za();
        }

        [Serializable]
        internal sealed class zb : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                Microsoft.FSharp.Collections.FSharpList<Ast.stmt> items = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Microsoft.FSharp.Collections.FSharpList<Ast.stmt>>(parseState.GetInput(1));
                Ast.stmt item = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
                // This is the same newest-first prepend as the list rule without separators. The
                // item is input 3 because input 2 is the separator token, which adds nothing to
                // the node.
                return Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(item, items);
            }

            internal static readonly zb dqc = new zb();
        }

        [Serializable]
        internal sealed class zc : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }

            internal static readonly zc dqd = new zc();
        }

        [Serializable]
        internal sealed class zd : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }

            internal static readonly zd dqe = new zd();
        }

        [Serializable]
        internal sealed class ze : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }

            internal static readonly ze dqf = new ze();
        }

        [Serializable]
        internal sealed class zf : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }

            internal static readonly zf dqg = new zf();
        }

        [Serializable]
        internal sealed class zg : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }

            internal static readonly zg dqh = new zg();
        }

        [Serializable]
        internal sealed class zh : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }

            internal static readonly zh dqi = new zh();
        }

        [Serializable]
        internal sealed class zi : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }

            internal static readonly zi dqj = new zi();
        }

        [Serializable]
        internal sealed class zj : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }

            internal static readonly zj dqk = new zj();
        }

        [Serializable]
        internal sealed class zk : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }

            internal static readonly zk dql = new zk();
        }

        [Serializable]
        internal sealed class zl : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }

            internal static readonly zl dqm = new zl();
        }

        [Serializable]
        internal sealed class zm : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                Ast.stmt lhs = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
                Ast.stmt rhs = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
                // Has the same shape as the "=" operation: inputs 1 and 3 are the operands, and
                // the operator name is fixed.
                return Ast.stmt.NewOperation("AS", lhs, rhs);
            }

            internal static readonly zm dqn = new zm();
        }

        [Serializable]
        internal sealed class zn : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                // Empty delimiters still yield a SetList node holding an empty list, so consumers
                // always get a node.
                return Ast.stmt.NewSetList(Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Empty);
            }

            internal static readonly zn dqo = new zn();
        }

        [Serializable]
        internal sealed class zo : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                Microsoft.FSharp.Collections.FSharpList<Ast.stmt> items = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Microsoft.FSharp.Collections.FSharpList<Ast.stmt>>(parseState.GetInput(2));
                // Reversing puts the prepend-built items back in source order. Only input 2 is
                // read, because the surrounding tokens carry no data.
                return Ast.stmt.NewSetList(Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(items));
            }

            internal static readonly zo dqp = new zo();
        }

        [Serializable]
        internal sealed class zp : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                Ast.stmt lhs = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
                Ast.stmt rhs = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
                // The node takes input 3 first and input 1 second. Keep this order in step with
                // the other member-function rule, which builds its node the same way.
                return Ast.stmt.NewMemberFunction(rhs, lhs);
            }

            internal static readonly zp dqq = new zp();
        }

        [Serializable]
        internal sealed class zq : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                Microsoft.FSharp.Collections.FSharpList<Ast.stmt> items = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Microsoft.FSharp.Collections.FSharpList<Ast.stmt>>(parseState.GetInput(2));
                // Uses the same reversal as the set list. The List is wrapped in a Parenthesis
                // node so the grouping stays visible in the tree.
                return Ast.stmt.NewParenthesis(Ast.stmt.NewList(Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(items)));
            }

            internal static readonly zq dqr = new zq();
        }

        [Serializable]
        internal sealed class zr : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                Ast.stmt lhs = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
                Ast.stmt rhs = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
                // Like the rule above, this passes input 3 first and input 1 second. Input 2 is
                // the separator and is not read.
                return Ast.stmt.NewMemberFunction(rhs, lhs);
            }

            internal static readonly zr dqs = new zr();
        }

        [Serializable]
        internal sealed class zs : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                string str = (string)parseState.GetInput(1);
                Microsoft.FSharp.Collections.FSharpList<Ast.stmt> parts = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Microsoft.FSharp.Collections.FSharpList<Ast.stmt>>(parseState.GetInput(3));
                // The leading string becomes the first element, followed by parts in the order
                // they arrive. Unlike the set and attribute lists, no reversal is applied here.
                // Input 2 is not read.
                return Ast.stmt.NewStringExpression(Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(Ast.stmt.NewString(str), parts));
            }

            internal static readonly zs dqt = new zs();
        }

        [Serializable]
        internal sealed class zt : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            }

            internal static readonly zt dqu = new zt();
        }

        [Serializable]
        internal sealed partial class zu : FSharpFunc<IParseState, object>
        {
        }
    }
}
