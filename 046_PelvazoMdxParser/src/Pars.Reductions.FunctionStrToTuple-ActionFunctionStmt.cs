using System;
using System.Diagnostics;
using System.Linq;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;


namespace Pelvazo.Mdx.Parser
{
    public static partial class Pars
    {
        internal sealed partial class alb : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            /// <summary>
            /// Semantic action that builds a string-to-tuple function node from a member list
            /// followed by an attribute element.
            /// </summary>
            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                // GetInput is 1-based over the production's symbols, and positions 2 and 4 are not
                // read here. If the rule's symbol order changes, these indexes must move with it
                // or the unbox fails at run time.
                string arguments = (string)((string)parseState.GetInput(1));
                FSharpList<Ast.stmt> currentMember = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
                string id = (string)((string)parseState.GetInput(5));
                // The attribute element is consed onto the still-reversed list before Reverse so
                // that it ends up last: members [y; x] plus id give [id; y; x], which reverses to
                // [x; y; id].
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionStrToTuple(null), ListModule.Reverse<Ast.stmt>(FSharpList<Ast.stmt>.Cons(Ast.stmt.NewAttributeElement(id), currentMember)));
            }

            /// <summary>
            /// The actions hold no state, so one shared instance serves every reduction.
            /// </summary>
            internal static readonly alb Instance = new alb();
        }
        [Serializable]
        internal sealed class alc : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [DebuggerNonUserCode()]
            internal alc()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string arguments = (string)((string)parseState.GetInput(1));
                FSharpList<Ast.stmt> exprs_member = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
                // The argument list arrives newest-first from the list rule, so it is reversed to
                // source order before it becomes the call's arguments.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionSetToArray(null), ListModule.Reverse<Ast.stmt>(exprs_member));
            }

            internal static readonly alc Instance = new alc();
        }
        [Serializable]
        internal sealed class ald : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [DebuggerNonUserCode()]
            internal ald()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string arguments = (string)((string)parseState.GetInput(1));
                // A bare call with no argument list gets its own node kind, not a function with an
                // empty list.
                return Ast.stmt.NewFunctionNoParamaters(Ast.stmt.NewFunctionThis(null));
            }

            internal static readonly ald Instance = new ald();
        }
        [Serializable]
        internal sealed class ale : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [DebuggerNonUserCode()]
            internal ale()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string arguments = (string)((string)parseState.GetInput(1));
                // Leaves written without arguments gives an empty argument list. alf handles the
                // form with arguments, and both use the same function kind.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionLeaves(null), FSharpList<Ast.stmt>.Empty);
            }

            internal static readonly ale Instance = new ale();
        }
        [Serializable]
        internal sealed class alf : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [DebuggerNonUserCode()]
            internal alf()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string arguments = (string)((string)parseState.GetInput(1));
                FSharpList<Ast.stmt> member = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionLeaves(null), ListModule.Reverse<Ast.stmt>(member));
            }

            internal static readonly alf Instance = new alf();
        }
        [Serializable]
        internal sealed class alg : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [DebuggerNonUserCode()]
            internal alg()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string arguments = (string)((string)parseState.GetInput(1));
                FSharpList<Ast.stmt> member = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
                // The KPI lookups from here through alm differ only in function kind, and each
                // reverses its member list into source order.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionKPICurrentTimeMember(null), ListModule.Reverse<Ast.stmt>(member));
            }

            internal static readonly alg Instance = new alg();
        }
        [Serializable]
        internal sealed class alh : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [DebuggerNonUserCode()]
            internal alh()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string arguments = (string)((string)parseState.GetInput(1));
                FSharpList<Ast.stmt> member = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionKPIGoal(null), ListModule.Reverse<Ast.stmt>(member));
            }

            internal static readonly alh Instance = new alh();
        }
        [Serializable]
        internal sealed class ali : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [DebuggerNonUserCode()]
            internal ali()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string arguments = (string)((string)parseState.GetInput(1));
                FSharpList<Ast.stmt> member = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionKPIStatus(null), ListModule.Reverse<Ast.stmt>(member));
            }

            internal static readonly ali Instance = new ali();
        }
        [Serializable]
        internal sealed class alj : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [DebuggerNonUserCode()]
            internal alj()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string arguments = (string)((string)parseState.GetInput(1));
                FSharpList<Ast.stmt> member = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionKPITrend(null), ListModule.Reverse<Ast.stmt>(member));
            }

            internal static readonly alj Instance = new alj();
        }
        [Serializable]
        internal sealed class alk : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [DebuggerNonUserCode()]
            internal alk()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string arguments = (string)((string)parseState.GetInput(1));
                FSharpList<Ast.stmt> member = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionKPIWeight(null), ListModule.Reverse<Ast.stmt>(member));
            }

            internal static readonly alk Instance = new alk();
        }
        [Serializable]
        internal sealed class all : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [DebuggerNonUserCode()]
            internal all()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string arguments = (string)((string)parseState.GetInput(1));
                FSharpList<Ast.stmt> member = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionKPIValue(null), ListModule.Reverse<Ast.stmt>(member));
            }

            internal static readonly all Instance = new all();
        }
        [Serializable]
        internal sealed class alm : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [DebuggerNonUserCode()]
            internal alm()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string arguments = (string)((string)parseState.GetInput(1));
                FSharpList<Ast.stmt> member = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionNonEmpty(null), ListModule.Reverse<Ast.stmt>(member));
            }

            internal static readonly alm Instance = new alm();
        }
        [Serializable]
        internal sealed class aln : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [DebuggerNonUserCode()]
            internal aln()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string arguments = (string)((string)parseState.GetInput(1));
                // The name read at position 1 becomes the custom function's name, and with no
                // argument list the arguments are empty.
                return Ast.stmt.NewCustomFunction(arguments, FSharpList<Ast.stmt>.Empty);
            }

            internal static readonly aln Instance = new aln();
        }
        [Serializable]
        internal sealed class alo : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [DebuggerNonUserCode()]
            internal alo()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string arguments = (string)((string)parseState.GetInput(1));
                FSharpList<Ast.stmt> exprs_member = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
                // Same custom function node as aln, with the arguments reversed into source order.
                return Ast.stmt.NewCustomFunction(arguments, ListModule.Reverse<Ast.stmt>(exprs_member));
            }

            internal static readonly alo Instance = new alo();
        }
        [Serializable]
        internal sealed class alp : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [DebuggerNonUserCode()]
            internal alp()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string arguments = (string)((string)parseState.GetInput(1));
                // Positions 1 to 3 supply the three strings of the script-language call in order.
                // alq builds an identical node for its own production.
                string values = (string)((string)parseState.GetInput(2));
                string id = (string)((string)parseState.GetInput(3));
                return Ast.stmt.NewVbaFunction(arguments, values, id, FSharpList<Ast.stmt>.Empty);
            }

            internal static readonly alp Instance = new alp();
        }
        [Serializable]
        internal sealed class alq : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [DebuggerNonUserCode()]
            internal alq()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string arguments = (string)((string)parseState.GetInput(1));
                string values = (string)((string)parseState.GetInput(2));
                string id = (string)((string)parseState.GetInput(3));
                return Ast.stmt.NewVbaFunction(arguments, values, id, FSharpList<Ast.stmt>.Empty);
            }

            internal static readonly alq Instance = new alq();
        }
        [Serializable]
        internal sealed class alr : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [DebuggerNonUserCode()]
            internal alr()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string arguments = (string)((string)parseState.GetInput(1));
                string values = (string)((string)parseState.GetInput(2));
                string id = (string)((string)parseState.GetInput(3));
                // Position 5 holds the trailing call list, still newest-first, so it is reversed
                // before it is stored. als builds the same node.
                FSharpList<Ast.stmt> additionalFunc = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(5));
                return Ast.stmt.NewVbaFunction(arguments, values, id, ListModule.Reverse<Ast.stmt>(additionalFunc));
            }

            internal static readonly alr Instance = new alr();
        }
        [Serializable]
        internal sealed class als : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [DebuggerNonUserCode()]
            internal als()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string arguments = (string)((string)parseState.GetInput(1));
                string values = (string)((string)parseState.GetInput(2));
                string id = (string)((string)parseState.GetInput(3));
                FSharpList<Ast.stmt> additionalFunc = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(5));
                return Ast.stmt.NewVbaFunction(arguments, values, id, ListModule.Reverse<Ast.stmt>(additionalFunc));
            }

            internal static readonly als Instance = new als();
        }
        [Serializable]
        internal sealed class alt : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [DebuggerNonUserCode()]
            internal alt()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                Ast.stmt member = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
                // Base case of the item list. One item gives a one-element list, which the
                // consumer's reverse leaves unchanged.
                return FSharpList<Ast.stmt>.Cons(member, FSharpList<Ast.stmt>.Empty);
            }

            internal static readonly alt Instance = new alt();
        }
        [Serializable]
        internal sealed class alu : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [DebuggerNonUserCode()]
            internal alu()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                // Position 1 is the list built so far and position 2 is the new item, and the
                // unbox calls depend on that order.
                FSharpList<Ast.stmt> exprs = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(1));
                Ast.stmt member = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                // Left-recursive list rule. Each new item is consed onto the front, so "a, b, c"
                // builds [c; b; a] with one cheap step per item, and every consumer calls
                // ListModule.Reverse to get [a; b; c] back.
                return FSharpList<Ast.stmt>.Cons(member, exprs);
            }

            internal static readonly alu Instance = new alu();
        }
        [Serializable]
        internal sealed class alv : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [DebuggerNonUserCode()]
            internal alv()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                // Position 2 is the inner expression between the bracketing tokens, and wrapping
                // it keeps the explicit grouping in the tree.
                Ast.stmt expr = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                return Ast.stmt.NewParenthesis(expr);
            }

            internal static readonly alv Instance = new alv();
        }
        [Serializable]
        internal sealed class alw : FSharpFunc<token, int>
        {
            [DebuggerNonUserCode()]
            internal alw()
            {
            }

            public override int Invoke(token t)
            {
                // Gives the parser tables the integer tag that identifies the token's kind.
                return tagOfToken(t);
            }

            internal static readonly alw Instance = new alw();
        }
        [Serializable]
        internal sealed class alx : FSharpFunc<token, object>
        {
            [DebuggerNonUserCode()]
            internal alx()
            {
            }

            public override object Invoke(token t)
            {
                // Supplies the boxed value a token carries, which is what GetInput later returns
                // for terminal positions.
                return _fsyacc_dataOfToken(t);
            }

            internal static readonly alx Instance = new alx();
        }
        [Serializable]
        internal sealed class aly : FSharpFunc<FSharp.Text.Parsing.ParseErrorContext<token>, Unit>
        {
            [DebuggerNonUserCode()]
            internal aly()
            {
            }

            public override Unit Invoke(FSharp.Text.Parsing.ParseErrorContext<token> ctxt)
            {
                // null is the runtime value of F# unit, so returning it ends the handler with no
                // value.
                string message = ctxt.Message;
                return null;
            }

            internal static readonly aly Instance = new aly();
        }
    }
}
