using FSharp.Text.Parsing;
using System;
using System.Linq;

namespace Pelvazo.Mdx.Parser
{
    public static partial class Pars
    {
        /// <summary>
        /// Reduction action that turns symbol 1 into an attribute element. The classes from aep
        /// through afv repeat this body unchanged, so a change to how attribute elements are built
        /// has to be made in every one of them.
        /// </summary>
        [System.Serializable]
        internal sealed class aeo : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            /// <summary>
            /// Marked so the debugger steps over the empty constructor.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal aeo()
            {
            }

            /// <summary>
            /// Holds no per-parse state; every value it uses comes from the parseState passed in.
            /// </summary>
            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                // GetInput is 1-based, so this is the value of the first symbol in the matched
                // production. The cast throws InvalidCastException if that value is not a string,
                // and a null value passes through into the node.
                var element = (string)parseState.GetInput(1);
                // Boxed to object because every action shares the FSharpFunc<IParseState, object>
                // signature.
                return Ast.stmt.NewAttributeElement(element);
            }

            /// <summary>
            /// One shared instance per action. The class has no fields, so the same instance can
            /// serve every reduction.
            /// </summary>
            internal static readonly Pars.aeo dvo = new Pars.aeo();
        }

        /// <summary>
        /// Same reduction as aeo: symbol 1 becomes an attribute element.
        /// </summary>
        [System.Serializable]
        internal sealed class aep : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal aep()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.aep dvp = new Pars.aep();
        }

        /// <summary>
        /// Same reduction as aeo, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class aeq : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal aeq()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.aeq dvq = new Pars.aeq();
        }

        /// <summary>
        /// Same reduction as aeo, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class aer : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal aer()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.aer dvr = new Pars.aer();
        }

        /// <summary>
        /// Same reduction as aeo, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class aes : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal aes()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.aes dvs = new Pars.aes();
        }

        /// <summary>
        /// Same reduction as aeo, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class aet : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal aet()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.aet dvt = new Pars.aet();
        }

        /// <summary>
        /// Same reduction as aeo, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class aeu : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal aeu()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.aeu dvu = new Pars.aeu();
        }

        /// <summary>
        /// Same reduction as aeo, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class aev : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal aev()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.aev dvv = new Pars.aev();
        }

        /// <summary>
        /// Same reduction as aeo, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class aew : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal aew()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.aew dvw = new Pars.aew();
        }

        /// <summary>
        /// Same reduction as aeo, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class aex : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal aex()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.aex dvx = new Pars.aex();
        }

        /// <summary>
        /// Same reduction as aeo, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class aey : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal aey()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.aey dvy = new Pars.aey();
        }

        /// <summary>
        /// Same reduction as aeo, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class aez : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal aez()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.aez dvz = new Pars.aez();
        }

        /// <summary>
        /// Same reduction as aeo, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class afa : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal afa()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.afa dwa = new Pars.afa();
        }

        /// <summary>
        /// Same reduction as aeo, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class afb : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal afb()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.afb dwb = new Pars.afb();
        }

        /// <summary>
        /// Same reduction as aeo, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class afc : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal afc()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.afc dwc = new Pars.afc();
        }

        /// <summary>
        /// Same reduction as aeo, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class afd : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal afd()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.afd dwd = new Pars.afd();
        }

        /// <summary>
        /// Same reduction as aeo, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class afe : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal afe()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.afe dwe = new Pars.afe();
        }

        /// <summary>
        /// Same reduction as aeo, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class aff : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal aff()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.aff dwf = new Pars.aff();
        }

        /// <summary>
        /// Same reduction as aeo, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class afg : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal afg()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.afg dwg = new Pars.afg();
        }

        /// <summary>
        /// Same reduction as aeo, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class afh : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal afh()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.afh dwh = new Pars.afh();
        }

        /// <summary>
        /// Same reduction as aeo, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class afi : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal afi()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.afi dwi = new Pars.afi();
        }

        /// <summary>
        /// Same reduction as aeo, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class afj : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal afj()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.afj dwj = new Pars.afj();
        }

        /// <summary>
        /// Same reduction as aeo, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class afk : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal afk()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.afk dwk = new Pars.afk();
        }

        /// <summary>
        /// Same reduction as aeo, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class afl : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal afl()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.afl dwl = new Pars.afl();
        }

        /// <summary>
        /// Same reduction as aeo, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class afm : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal afm()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.afm dwm = new Pars.afm();
        }

        /// <summary>
        /// Same reduction as aeo, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class afn : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal afn()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.afn dwn = new Pars.afn();
        }

        /// <summary>
        /// Same reduction as aeo, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class afo : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal afo()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.afo dwo = new Pars.afo();
        }

        /// <summary>
        /// Same reduction as aeo, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class afp : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal afp()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.afp dwp = new Pars.afp();
        }

        /// <summary>
        /// Same reduction as aeo, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class afq : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal afq()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.afq dwq = new Pars.afq();
        }

        /// <summary>
        /// Same reduction as aeo, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class afr : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal afr()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.afr dwr = new Pars.afr();
        }

        /// <summary>
        /// Same reduction as aeo, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class afs : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal afs()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.afs dws = new Pars.afs();
        }

        /// <summary>
        /// Same reduction as aeo, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class aft : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal aft()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.aft dwt = new Pars.aft();
        }

        /// <summary>
        /// Same reduction as aeo, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class afu : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal afu()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.afu dwu = new Pars.afu();
        }

        /// <summary>
        /// Same reduction as aeo, kept as its own action.
        /// </summary>
        [System.Serializable]
        internal sealed class afv : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal afv()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var element = (string)parseState.GetInput(1);
                return Ast.stmt.NewAttributeElement(element);
            }

            internal static readonly Pars.afv dwv = new Pars.afv();
        }

        /// <summary>
        /// Starts an argument list with a single statement taken from symbol 1. Longer lists grow
        /// from this one by adding at the head.
        /// </summary>
        [System.Serializable]
        internal sealed class afw : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal afw()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var statement = Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
                // A one-element list reads the same in either order, so the later Reverse leaves
                // it as it is.
                return Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(statement, Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Empty);
            }

            internal static readonly Pars.afw dww = new Pars.afw();
        }

        /// <summary>
        /// Argument list made only of empty slots. It yields exactly two Null entries, so a
        /// production with no argument expressions still gives the function builders a two-element
        /// list.
        /// </summary>
        [System.Serializable]
        internal sealed class afx : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal afx()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                // Both entries are Null, so reversing the list later changes nothing.
                return Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(Ast.stmt.NewNull(null), Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(Ast.stmt.NewNull(null), Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Empty));
            }

            internal static readonly Pars.afx dwx = new Pars.afx();
        }

        /// <summary>
        /// A two-slot argument list whose statement is symbol 2, with an empty slot next to it.
        /// </summary>
        [System.Serializable]
        internal sealed class afy : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal afy()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var statement = Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                // Built head-first like every other argument list here. After the function
                // builders reverse it, the Null slot comes first and the statement second: [stmt;
                // Null] becomes [Null; stmt].
                return Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(statement, Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(Ast.stmt.NewNull(null), Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Empty));
            }

            internal static readonly Pars.afy dwy = new Pars.afy();
        }

        /// <summary>
        /// Extends an argument list by one statement. Symbol 1 is the list so far and symbol 3 is
        /// the next statement.
        /// </summary>
        [System.Serializable]
        internal sealed class afz : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal afz()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var list = Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Microsoft.FSharp.Collections.FSharpList<Ast.stmt>>(parseState.GetInput(1));
                var statement = Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
                // Adds at the head rather than the end, so each step costs the same whatever the
                // list's length, but the list is kept newest-first. For arguments a, b, c in
                // source order the stored list is [c; b; a] until a function builder reverses it.
                return Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(statement, list);
            }

            internal static readonly Pars.afz dwz = new Pars.afz();
        }

        /// <summary>
        /// Extends an argument list with an empty slot in the newest position.
        /// </summary>
        [System.Serializable]
        internal sealed class aga : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal aga()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var list = Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Microsoft.FSharp.Collections.FSharpList<Ast.stmt>>(parseState.GetInput(1));
                // Because the list is kept newest-first, putting Null at the head places it last
                // once reversed. [b; a] becomes [Null; b; a] here and [a; b; Null] after Reverse.
                return Microsoft.FSharp.Collections.FSharpList<Ast.stmt>.Cons(Ast.stmt.NewNull(null), list);
            }

            internal static readonly Pars.aga dxa = new Pars.aga();
        }

        /// <summary>
        /// Builds an Existing function call from the argument list in symbol 3.
        /// </summary>
        [System.Serializable]
        internal sealed class agb : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal agb()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                var name = (string)parseState.GetInput(1);
                var arguments = Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Microsoft.FSharp.Collections.FSharpList<Ast.stmt>>(parseState.GetInput(3));
                // Reverse puts the arguments back in source order, because the list actions above
                // build them newest-first. An empty list stays empty. Symbol 3 must already hold
                // an FSharpList<Ast.stmt>, or the unbox fails with InvalidCastException.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionExisting(null), Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(arguments));
            }

            internal static readonly Pars.agb dxb = new Pars.agb();
        }

        /// <summary>
        /// Builds an AddCalculatedMembers call. It has the same shape as agb, and only the function
        /// tag differs.
        /// </summary>
        [System.Serializable]
        internal sealed class agc : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal agc()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string name = (string)parseState.GetInput(1);
                var arguments = Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Microsoft.FSharp.Collections.FSharpList<Ast.stmt>>(parseState.GetInput(3));
                // Reversed for the same reason as in agb: the stored list is newest-first.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionAddCalculatedMembers(null), Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(arguments));
            }

            internal static readonly Pars.agc dxc = new Pars.agc();
        }

        /// <summary>
        /// Builds an Ancestors call. It has the same shape as agb, and only the function tag
        /// differs.
        /// </summary>
        [System.Serializable]
        internal sealed class agd : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal agd()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string name = (string)parseState.GetInput(1);
                var arguments = Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Microsoft.FSharp.Collections.FSharpList<Ast.stmt>>(parseState.GetInput(3));
                // Reversed so the arguments reach the node in source order.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionAncestors(null), Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(arguments));
            }

            internal static readonly Pars.agd dxd = new Pars.agd();
        }

        /// <summary>
        /// Builds an Ascendants call. It has the same shape as agb, and only the function tag
        /// differs.
        /// </summary>
        [System.Serializable]
        internal sealed class age : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal age()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string name = (string)parseState.GetInput(1);
                var arguments = Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Microsoft.FSharp.Collections.FSharpList<Ast.stmt>>(parseState.GetInput(3));
                // Reversed so the arguments reach the node in source order.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionAscendants(null), Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(arguments));
            }

            internal static readonly Pars.age dxe = new Pars.age();
        }

        /// <summary>
        /// Builds an Axis call. It has the same shape as agb, and only the function tag differs.
        /// </summary>
        [System.Serializable]
        internal sealed class agf : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal agf()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string name = (string)parseState.GetInput(1);
                var arguments = Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Microsoft.FSharp.Collections.FSharpList<Ast.stmt>>(parseState.GetInput(3));
                // Reversed so the arguments reach the node in source order.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionAxis(null), Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(arguments));
            }

            internal static readonly Pars.agf dxf = new Pars.agf();
        }

        /// <summary>
        /// Builds a BottomCount call. It has the same shape as agb, and only the function tag
        /// differs.
        /// </summary>
        [System.Serializable]
        internal sealed class agg : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal agg()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string name = (string)parseState.GetInput(1);
                var arguments = Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Microsoft.FSharp.Collections.FSharpList<Ast.stmt>>(parseState.GetInput(3));
                // Reversed so the arguments reach the node in source order. For BottomCount(s, 5)
                // the stored list is [5; s] and the node gets [s; 5].
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionBottomCount(null), Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(arguments));
            }

            internal static readonly Pars.agg dxg = new Pars.agg();
        }

        [System.Serializable]
        internal sealed partial class agh : Microsoft.FSharp.Core.FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            /// <summary>
            /// Action that builds a BottomPercent call. It has the same shape as agb, and only the
            /// function tag differs.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal agh()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string name = (string)parseState.GetInput(1);
                var arguments = Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Microsoft.FSharp.Collections.FSharpList<Ast.stmt>>(parseState.GetInput(3));
                // Reversed so the arguments reach the node in source order. Dropping the Reverse
                // would hand every argument to the node back to front.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionBottomPercent(null), Microsoft.FSharp.Collections.ListModule.Reverse<Ast.stmt>(arguments));
            }
        }
    }
}
