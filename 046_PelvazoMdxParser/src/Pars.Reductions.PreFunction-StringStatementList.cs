namespace Pelvazo.Mdx.Parser;

using System;
using System.Linq;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using FSharp.Text.Lexing;
using FSharp.Text.Parsing;
using Pelvazo.Mdx;

public static partial class Pars {
    internal sealed partial class zu : FSharpFunc<IParseState, object> {
        /// <summary>
        /// The unbox checks that both inputs are Ast.stmt values and throws InvalidCastException on
        /// a mismatch.
        /// </summary>
        public override object Invoke(IParseState parseState) {
            // GetInput is 1-based over the rule's right-hand side. Only inputs 1 and 3 feed this
            // node, and input 2 contributes nothing.
            Ast.stmt funcName = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            Ast.stmt mbrExpr = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
            // NewMemberFunction takes the member expression first and the function second, the
            // opposite of their order in the matched rule. Passing them in symbol order would
            // build a different node.
            return Ast.stmt.NewMemberFunction(mbrExpr, funcName);
        }
        internal static readonly zu dqv = new zu();
    }
    /// <summary>
    /// None of these action classes holds instance state, so one static instance per class serves
    /// every reduction. The argument-free built-ins all share this shape: the function node is
    /// created with null and wrapped in NewMemberFunction2.
    /// </summary>
    [Serializable]
    internal sealed class zv : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal zv() {
        }
        public override object Invoke(IParseState parseState) {
            // Input 1 must hold a string. The cast throws InvalidCastException for any other boxed
            // value but lets null through.
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionAllMembers(null));
        }
        /// <summary>
        /// Single shared instance, handed out whenever this rule reduces.
        /// </summary>
        internal static readonly zv dqw = new zv();
    }
    [Serializable]
    internal sealed class zw : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal zw() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionChildren(null));
        }
        internal static readonly zw dqx = new zw();
    }
    [Serializable]
    internal sealed class zx : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal zx() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionCount(null));
        }
        internal static readonly zx dqy = new zx();
    }
    [Serializable]
    internal sealed class zy : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal zy() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionCurrent(null));
        }
        internal static readonly zy dqz = new zy();
    }
    [Serializable]
    internal sealed class zz : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal zz() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionCurrentMember(null));
        }
        internal static readonly zz dra = new zz();
    }
    [Serializable]
    internal sealed class aaa : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal aaa() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionDefaultMember(null));
        }
        internal static readonly aaa drb = new aaa();
    }
    [Serializable]
    internal sealed class aab : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal aab() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionDimension(null));
        }
        internal static readonly aab drc = new aab();
    }
    [Serializable]
    internal sealed class aac : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal aac() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionFirstChild(null));
        }
        internal static readonly aac drd = new aac();
    }
    [Serializable]
    internal sealed class aad : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal aad() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionFirstSibling(null));
        }
        internal static readonly aad dre = new aad();
    }
    [Serializable]
    internal sealed class aae : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal aae() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionHierarchy(null));
        }
        internal static readonly aae drf = new aae();
    }
    [Serializable]
    internal sealed class aaf : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal aaf() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionLastChild(null));
        }
        internal static readonly aaf drg = new aaf();
    }
    [Serializable]
    internal sealed class aag : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal aag() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionLastSibling(null));
        }
        internal static readonly aag drh = new aag();
    }
    [Serializable]
    internal sealed class aah : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal aah() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionLevel(null));
        }
        internal static readonly aah dri = new aah();
    }
    [Serializable]
    internal sealed class aai : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal aai() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            // Argument-free Levels; the bracketed form further down builds the same Levels node
            // with an argument list.
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionLevels(null));
        }
        internal static readonly aai drj = new aai();
    }
    [Serializable]
    internal sealed class aaj : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal aaj() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionMembers(null));
        }
        internal static readonly aaj drk = new aaj();
    }
    [Serializable]
    internal sealed class aak : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal aak() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionName(null));
        }
        internal static readonly aak drl = new aak();
    }
    [Serializable]
    internal sealed class aal : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal aal() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionNextMember(null));
        }
        internal static readonly aal drm = new aal();
    }
    [Serializable]
    internal sealed class aam : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal aam() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionMemberValue(null));
        }
        internal static readonly aam drn = new aam();
    }
    [Serializable]
    internal sealed class aan : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal aan() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionParent(null));
        }
        internal static readonly aan dro = new aan();
    }
    [Serializable]
    internal sealed class aao : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal aao() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionPrevMember(null));
        }
        internal static readonly aao drp = new aao();
    }
    [Serializable]
    internal sealed class aap : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal aap() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            Ast.stmt arg = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
            // A single bracketed argument is wrapped as a one-element list. The Properties node
            // itself is built with null, like the other built-in function nodes.
            return Ast.stmt.NewMemberFunctionBrackets2(Ast.stmt.NewFunctionProperties(null), FSharpList<Ast.stmt>.Cons(arg, FSharpList<Ast.stmt>.Empty));
        }
        internal static readonly aap drq = new aap();
    }
    [Serializable]
    internal sealed class aaq : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal aaq() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            Ast.stmt arg = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
            // Input 5 must hold a string, because the cast throws for any other boxed value.
            string attr = (string)parseState.GetInput(5);
            // The attribute text becomes the second list element, after the bracketed argument. An
            // argument e with text s gives [e; AttributeElement s].
            return Ast.stmt.NewMemberFunctionBrackets2(Ast.stmt.NewFunctionProperties(null), FSharpList<Ast.stmt>.Cons(arg, FSharpList<Ast.stmt>.Cons(Ast.stmt.NewAttributeElement(attr), FSharpList<Ast.stmt>.Empty)));
        }
        internal static readonly aaq drr = new aaq();
    }
    [Serializable]
    internal sealed class aar : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal aar() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            Ast.stmt arg = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
            // Same shape as the Properties rule above: one argument in a one-element list, under
            // the Lead node.
            return Ast.stmt.NewMemberFunctionBrackets2(Ast.stmt.NewFunctionLead(null), FSharpList<Ast.stmt>.Cons(arg, FSharpList<Ast.stmt>.Empty));
        }
        internal static readonly aar drs = new aar();
    }
    [Serializable]
    internal sealed class aas : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal aas() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            Ast.stmt arg = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
            // Item with one bracketed argument, stored as a one-element list.
            return Ast.stmt.NewMemberFunctionBrackets2(Ast.stmt.NewFunctionItem(null), FSharpList<Ast.stmt>.Cons(arg, FSharpList<Ast.stmt>.Empty));
        }
        internal static readonly aas drt = new aas();
    }
    [Serializable]
    internal sealed class aat : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal aat() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            Ast.stmt arg = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
            // Lag with one bracketed argument, stored as a one-element list.
            return Ast.stmt.NewMemberFunctionBrackets2(Ast.stmt.NewFunctionLag(null), FSharpList<Ast.stmt>.Cons(arg, FSharpList<Ast.stmt>.Empty));
        }
        internal static readonly aat dru = new aat();
    }
    [Serializable]
    internal sealed class aau : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal aau() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            Ast.stmt arg = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
            // Reuses the Levels node that the argument-free rule also builds. Only this bracket
            // form carries an argument list, wrapped by NewMemberFunctionBrackets2 instead of
            // NewMemberFunction2.
            return Ast.stmt.NewMemberFunctionBrackets2(Ast.stmt.NewFunctionLevels(null), FSharpList<Ast.stmt>.Cons(arg, FSharpList<Ast.stmt>.Empty));
        }
        internal static readonly aau drv = new aau();
    }
    [Serializable]
    internal sealed class aav : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal aav() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            // Property here takes no argument list, and its node is separate from the bracketed
            // Properties node built below.
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionProperty(null));
        }
        internal static readonly aav drw = new aav();
    }
    [Serializable]
    internal sealed class aaw : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal aaw() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionUniqueName(null));
        }
        internal static readonly aaw drx = new aaw();
    }
    [Serializable]
    internal sealed class aax : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal aax() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionValue(null));
        }
        internal static readonly aax dry = new aax();
    }
    [Serializable]
    internal sealed class aay : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal aay() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionCurrentOrdinal(null));
        }
        internal static readonly aay drz = new aay();
    }
    [Serializable]
    internal sealed class aaz : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal aaz() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionDataMember(null));
        }
        internal static readonly aaz dsa = new aaz();
    }
    [Serializable]
    internal sealed class aba : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal aba() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionOrdinal(null));
        }
        internal static readonly aba dsb = new aba();
    }
    [Serializable]
    internal sealed class abb : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal abb() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionSiblings(null));
        }
        internal static readonly abb dsc = new abb();
    }
    [Serializable]
    internal sealed class abc : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal abc() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionUnknownMember(null));
        }
        internal static readonly abc dsd = new abc();
    }
    [Serializable]
    internal sealed class abd : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal abd() {
        }
        public override object Invoke(IParseState parseState) {
            // Here the token text at input 1 becomes the function name stored in the node, unlike
            // the built-in rules above.
            string funcName = (string)parseState.GetInput(1);
            // Empty brackets produce the same node as the argument form, holding an empty list.
            // Later stages therefore see one node kind whatever the argument count.
            return Ast.stmt.NewCustomMemberFunctionBrackets(funcName, FSharpList<Ast.stmt>.Empty);
        }
        internal static readonly abd dse = new abd();
    }
    [Serializable]
    internal sealed class belravel : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal belravel() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            // Input 3 is the list built by abg and abh, so it is still in reverse order at this
            // point.
            FSharpList<Ast.stmt> args = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
            // The argument list arrives in reverse source order from the list rules below, and
            // reversing restores it: [c; b; a] becomes [a; b; c]. Without the reverse, the custom
            // function would receive its arguments backwards.
            return Ast.stmt.NewCustomMemberFunctionBrackets(funcName, ListModule.Reverse<Ast.stmt>(args));
        }
        internal static readonly belravel dsf = new belravel();
    }
    [Serializable]
    internal sealed class abf : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal abf() {
        }
        public override object Invoke(IParseState parseState) {
            // Passes the symbol at input 1 through unchanged. The unbox only checks that it is an
            // Ast.stmt.
            return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
        }
        internal static readonly abf dsg = new abf();
    }
    [Serializable]
    internal sealed class abg : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal abg() {
        }
        public override object Invoke(IParseState parseState) {
            // Starts an argument list with its first expression. Later expressions are prepended
            // by abh, so this element ends up last until the list is reversed.
            Ast.stmt expr = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            return FSharpList<Ast.stmt>.Cons(expr, FSharpList<Ast.stmt>.Empty);
        }
        internal static readonly abg dsh = new abg();
    }
    [Serializable]
    internal sealed class abh : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal abh() {
        }
        public override object Invoke(IParseState parseState) {
            // New arguments are added by prepending, so the list is held in reverse source order.
            // Arguments a, b, c reduce to [a], then [b; a], then [c; b; a]; the rule above
            // reverses the finished list.
            FSharpList<Ast.stmt> prevList = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(1));
            // Input 2 is skipped, and only the list at input 1 and the expression at input 3 are
            // combined.
            Ast.stmt newExpr = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
            return FSharpList<Ast.stmt>.Cons(newExpr, prevList);
        }
        internal static readonly abh dsi = new abh();
    }
    [Serializable]
    internal sealed class abi : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal abi() {
        }
        public override object Invoke(IParseState parseState) {
            FSharpList<Ast.stmt> strList = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(1));
            // The list is wrapped exactly as it arrives, with no reverse applied here.
            return Ast.stmt.NewStringExpression(strList);
        }
        internal static readonly abi dsj = new abi();
    }
    [Serializable]
    internal sealed class abj : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal abj() {
        }
        public override object Invoke(IParseState parseState) {
            // Pass-through like abf: the node at input 1 becomes the value of this rule.
            return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
        }
        internal static readonly abj dsk = new abj();
    }
    [Serializable]
    internal sealed class abk : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal abk() {
        }
        public override object Invoke(IParseState parseState) {
            Ast.stmt newExpr = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            // Input 3 must already be a list of Ast.stmt, or the unbox throws
            // InvalidCastException.
            FSharpList<Ast.stmt> prevList = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
            // The new expression from input 1 goes first, followed by the list from input 3 in
            // reversed order. For example, x with [p; q] gives [x; q; p].
            return FSharpList<Ast.stmt>.Cons(newExpr, ListModule.Reverse<Ast.stmt>(prevList));
        }
        internal static readonly abk dsl = new abk();
    }
}
