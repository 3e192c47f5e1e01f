/*
 * Supplies the semantic actions of an FsYacc-style parser for MDX member functions, argument lists
 * and string expressions. Each nested class is an FSharpFunc that the parser invokes when a
 * grammar rule is reduced, and its Invoke returns the value that stands for the rule's left-hand
 * symbol. Inside Invoke, parseState.GetInput(n) yields the value already produced for the n-th
 * symbol of the rule's right-hand side, counted from 1, and the code casts or unboxes it to the
 * type the producing rule returned. Argument lists are built by prepending in MemberListReduction1
 * and MemberListReduction2 and are reversed once by belravel when the enclosing call is reduced.
 * None of the Invoke methods reads or writes instance state, so one static instance per class
 * serves every reduction.
 */
namespace Pelvazo.Mdx.Parser;

using System;
using System.Linq;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using FSharp.Text.Lexing;
using FSharp.Text.Parsing;
using Pelvazo.Mdx;

public static partial class Pars {
    internal sealed partial class PreFunctionReduction2 : FSharpFunc<IParseState, object> {
        /// <summary>
        /// Reduces a rule whose symbols at positions 1 and 3 are both already AST statements; only
        /// those two positions are read, so position 2 contributes nothing to the node.
        /// </summary>
        public override object Invoke(IParseState parseState) {
            // UnboxGeneric requires the value at position 1 to be an Ast.stmt; if the rule that
            // produced that symbol returned another type, this throws InvalidCastException during
            // the parse instead of building a malformed tree.
            Ast.stmt funcName = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            Ast.stmt mbrExpr = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
            // The arguments are swapped relative to their input positions: the node from position
            // 3 goes first and the node from position 1 second. Changing either position or this
            // order changes which child the tree records in which field.
            return Ast.stmt.NewMemberFunction(mbrExpr, funcName);
        }
        /// <summary>
        /// Invoke depends only on its parseState argument, so this one object can serve every
        /// reduction of this rule across all parses.
        /// </summary>
        internal static readonly PreFunctionReduction2 Instance = new PreFunctionReduction2();
    }
    /// <summary>
    /// Reductions 1 to 20 and 27 to 34 share one shape: a rule with no argument list whose result
    /// is NewMemberFunction2 around a fixed function-kind node built with null. They differ only in
    /// which kind constructor is called.
    /// </summary>
    [Serializable]
    internal sealed class MemberFunctionReduction1 : FSharpFunc<IParseState, object> {
        /// <summary>
        /// Empty because the class carries no instance state; DebuggerNonUserCode lets debuggers
        /// step over it as non-user code.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        internal MemberFunctionReduction1() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            // NewMemberFunction2 takes no argument list at all, unlike the
            // NewMemberFunctionBrackets2 nodes built from MemberFunctionReduction21 onward.
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionAllMembers(null));
        }
        internal static readonly MemberFunctionReduction1 Instance = new MemberFunctionReduction1();
    }
    /// <summary>
    /// Serializable marks the type for .NET runtime serialization; with no instance fields, only
    /// the type identity is carried.
    /// </summary>
    [Serializable]
    internal sealed class MemberFunctionReduction2 : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal MemberFunctionReduction2() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionChildren(null));
        }
        internal static readonly MemberFunctionReduction2 Instance = new MemberFunctionReduction2();
    }
    [Serializable]
    internal sealed class MemberFunctionReduction3 : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal MemberFunctionReduction3() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionCount(null));
        }
        internal static readonly MemberFunctionReduction3 Instance = new MemberFunctionReduction3();
    }
    [Serializable]
    internal sealed class MemberFunctionReduction4 : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal MemberFunctionReduction4() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionCurrent(null));
        }
        internal static readonly MemberFunctionReduction4 Instance = new MemberFunctionReduction4();
    }
    [Serializable]
    internal sealed class MemberFunctionReduction5 : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal MemberFunctionReduction5() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionCurrentMember(null));
        }
        internal static readonly MemberFunctionReduction5 Instance = new MemberFunctionReduction5();
    }
    [Serializable]
    internal sealed class MemberFunctionReduction6 : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal MemberFunctionReduction6() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionDefaultMember(null));
        }
        internal static readonly MemberFunctionReduction6 Instance = new MemberFunctionReduction6();
    }
    [Serializable]
    internal sealed class MemberFunctionReduction7 : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal MemberFunctionReduction7() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionDimension(null));
        }
        internal static readonly MemberFunctionReduction7 Instance = new MemberFunctionReduction7();
    }
    [Serializable]
    internal sealed class MemberFunctionReduction8 : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal MemberFunctionReduction8() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionFirstChild(null));
        }
        internal static readonly MemberFunctionReduction8 Instance = new MemberFunctionReduction8();
    }
    [Serializable]
    internal sealed class MemberFunctionReduction9 : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal MemberFunctionReduction9() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionFirstSibling(null));
        }
        internal static readonly MemberFunctionReduction9 Instance = new MemberFunctionReduction9();
    }
    [Serializable]
    internal sealed class MemberFunctionReduction10 : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal MemberFunctionReduction10() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionHierarchy(null));
        }
        internal static readonly MemberFunctionReduction10 Instance = new MemberFunctionReduction10();
    }
    [Serializable]
    internal sealed class MemberFunctionReduction11 : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal MemberFunctionReduction11() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionLastChild(null));
        }
        internal static readonly MemberFunctionReduction11 Instance = new MemberFunctionReduction11();
    }
    [Serializable]
    internal sealed class MemberFunctionReduction12 : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal MemberFunctionReduction12() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionLastSibling(null));
        }
        internal static readonly MemberFunctionReduction12 Instance = new MemberFunctionReduction12();
    }
    [Serializable]
    internal sealed class MemberFunctionReduction13 : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal MemberFunctionReduction13() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionLevel(null));
        }
        internal static readonly MemberFunctionReduction13 Instance = new MemberFunctionReduction13();
    }
    [Serializable]
    internal sealed class MemberFunctionReduction14 : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal MemberFunctionReduction14() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            // FunctionLevels is also produced by MemberFunctionReduction26 in bracketed form with
            // one argument; both build the same kind node, and only the wrapper,
            // NewMemberFunction2 or NewMemberFunctionBrackets2, tells the two apart.
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionLevels(null));
        }
        internal static readonly MemberFunctionReduction14 Instance = new MemberFunctionReduction14();
    }
    [Serializable]
    internal sealed class MemberFunctionReduction15 : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal MemberFunctionReduction15() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionMembers(null));
        }
        internal static readonly MemberFunctionReduction15 Instance = new MemberFunctionReduction15();
    }
    [Serializable]
    internal sealed class MemberFunctionReduction16 : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal MemberFunctionReduction16() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionName(null));
        }
        internal static readonly MemberFunctionReduction16 Instance = new MemberFunctionReduction16();
    }
    [Serializable]
    internal sealed class MemberFunctionReduction17 : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal MemberFunctionReduction17() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionNextMember(null));
        }
        internal static readonly MemberFunctionReduction17 Instance = new MemberFunctionReduction17();
    }
    [Serializable]
    internal sealed class MemberFunctionReduction18 : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal MemberFunctionReduction18() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            // FunctionMemberValue here and FunctionValue in MemberFunctionReduction29 are separate
            // kind constructors, so each rule yields its own distinct node.
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionMemberValue(null));
        }
        internal static readonly MemberFunctionReduction18 Instance = new MemberFunctionReduction18();
    }
    [Serializable]
    internal sealed class MemberFunctionReduction19 : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal MemberFunctionReduction19() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionParent(null));
        }
        internal static readonly MemberFunctionReduction19 Instance = new MemberFunctionReduction19();
    }
    [Serializable]
    internal sealed class MemberFunctionReduction20 : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal MemberFunctionReduction20() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionPrevMember(null));
        }
        internal static readonly MemberFunctionReduction20 Instance = new MemberFunctionReduction20();
    }
    /// <summary>
    /// Reductions 21 to 26 handle rules that carry an argument: the expression at position 3 is
    /// unboxed and passed as the argument list of NewMemberFunctionBrackets2, next to a fixed kind
    /// node built with null.
    /// </summary>
    [Serializable]
    internal sealed class MemberFunctionReduction21 : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal MemberFunctionReduction21() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            Ast.stmt arg = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
            // Cons onto Empty builds the one-element list [arg], so the bracketed node holds a
            // list even when there is exactly one argument.
            return Ast.stmt.NewMemberFunctionBrackets2(Ast.stmt.NewFunctionProperties(null), FSharpList<Ast.stmt>.Cons(arg, FSharpList<Ast.stmt>.Empty));
        }
        internal static readonly MemberFunctionReduction21 Instance = new MemberFunctionReduction21();
    }
    [Serializable]
    internal sealed class MemberFunctionReduction22 : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal MemberFunctionReduction22() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            Ast.stmt arg = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
            // Position 5 must hold a string; wrapping it in NewAttributeElement lets it sit in the
            // same Ast.stmt list as the expression.
            string attr = (string)parseState.GetInput(5);
            // The list is built right to left, so the order is expression first, attribute second:
            // expression e and string s give [e; AttributeElement s].
            return Ast.stmt.NewMemberFunctionBrackets2(Ast.stmt.NewFunctionProperties(null), FSharpList<Ast.stmt>.Cons(arg, FSharpList<Ast.stmt>.Cons(Ast.stmt.NewAttributeElement(attr), FSharpList<Ast.stmt>.Empty)));
        }
        internal static readonly MemberFunctionReduction22 Instance = new MemberFunctionReduction22();
    }
    [Serializable]
    internal sealed class MemberFunctionReduction23 : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal MemberFunctionReduction23() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            Ast.stmt arg = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
            // Lead here and Lag in MemberFunctionReduction25 build identical shapes and differ
            // only in the kind node; the unboxed expression from position 3 is the only argument
            // of each.
            return Ast.stmt.NewMemberFunctionBrackets2(Ast.stmt.NewFunctionLead(null), FSharpList<Ast.stmt>.Cons(arg, FSharpList<Ast.stmt>.Empty));
        }
        internal static readonly MemberFunctionReduction23 Instance = new MemberFunctionReduction23();
    }
    [Serializable]
    internal sealed class MemberFunctionReduction24 : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal MemberFunctionReduction24() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            Ast.stmt arg = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
            return Ast.stmt.NewMemberFunctionBrackets2(Ast.stmt.NewFunctionItem(null), FSharpList<Ast.stmt>.Cons(arg, FSharpList<Ast.stmt>.Empty));
        }
        internal static readonly MemberFunctionReduction24 Instance = new MemberFunctionReduction24();
    }
    [Serializable]
    internal sealed class MemberFunctionReduction25 : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal MemberFunctionReduction25() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            Ast.stmt arg = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
            return Ast.stmt.NewMemberFunctionBrackets2(Ast.stmt.NewFunctionLag(null), FSharpList<Ast.stmt>.Cons(arg, FSharpList<Ast.stmt>.Empty));
        }
        internal static readonly MemberFunctionReduction25 Instance = new MemberFunctionReduction25();
    }
    [Serializable]
    internal sealed class MemberFunctionReduction26 : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal MemberFunctionReduction26() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            Ast.stmt arg = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
            // Same kind node as MemberFunctionReduction14, but in bracketed form carrying the
            // expression from position 3.
            return Ast.stmt.NewMemberFunctionBrackets2(Ast.stmt.NewFunctionLevels(null), FSharpList<Ast.stmt>.Cons(arg, FSharpList<Ast.stmt>.Empty));
        }
        internal static readonly MemberFunctionReduction26 Instance = new MemberFunctionReduction26();
    }
    [Serializable]
    internal sealed class MemberFunctionReduction27 : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal MemberFunctionReduction27() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            // This bare form builds FunctionProperty, while the bracketed forms in
            // MemberFunctionReduction21 and MemberFunctionReduction22 build FunctionProperties;
            // the tree records them as different kinds.
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionProperty(null));
        }
        internal static readonly MemberFunctionReduction27 Instance = new MemberFunctionReduction27();
    }
    [Serializable]
    internal sealed class MemberFunctionReduction28 : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal MemberFunctionReduction28() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionUniqueName(null));
        }
        internal static readonly MemberFunctionReduction28 Instance = new MemberFunctionReduction28();
    }
    [Serializable]
    internal sealed class MemberFunctionReduction29 : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal MemberFunctionReduction29() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionValue(null));
        }
        internal static readonly MemberFunctionReduction29 Instance = new MemberFunctionReduction29();
    }
    [Serializable]
    internal sealed class MemberFunctionReduction30 : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal MemberFunctionReduction30() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionCurrentOrdinal(null));
        }
        internal static readonly MemberFunctionReduction30 Instance = new MemberFunctionReduction30();
    }
    [Serializable]
    internal sealed class MemberFunctionReduction31 : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal MemberFunctionReduction31() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionDataMember(null));
        }
        internal static readonly MemberFunctionReduction31 Instance = new MemberFunctionReduction31();
    }
    [Serializable]
    internal sealed class MemberFunctionReduction32 : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal MemberFunctionReduction32() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionOrdinal(null));
        }
        internal static readonly MemberFunctionReduction32 Instance = new MemberFunctionReduction32();
    }
    [Serializable]
    internal sealed class MemberFunctionReduction33 : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal MemberFunctionReduction33() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionSiblings(null));
        }
        internal static readonly MemberFunctionReduction33 Instance = new MemberFunctionReduction33();
    }
    [Serializable]
    internal sealed class MemberFunctionReduction34 : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal MemberFunctionReduction34() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            return Ast.stmt.NewMemberFunction2(Ast.stmt.NewFunctionUnknownMember(null));
        }
        internal static readonly MemberFunctionReduction34 Instance = new MemberFunctionReduction34();
    }
    [Serializable]
    internal sealed class MemberFunctionReduction35 : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal MemberFunctionReduction35() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            // The only reduction in this sequence that stores the name from position 1 in the
            // node. With no arguments it passes FSharpList.Empty, giving the same node type as
            // belravel but with an empty list.
            return Ast.stmt.NewCustomMemberFunctionBrackets(funcName, FSharpList<Ast.stmt>.Empty);
        }
        internal static readonly MemberFunctionReduction35 Instance = new MemberFunctionReduction35();
    }
    /// <summary>
    /// Builds a custom function call with arguments: the name at position 1 and the argument list
    /// at position 3 go into NewCustomMemberFunctionBrackets, as MemberFunctionReduction35 does for
    /// the call with no arguments.
    /// </summary>
    [Serializable]
    internal sealed class belravel : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal belravel() {
        }
        public override object Invoke(IParseState parseState) {
            string funcName = (string)parseState.GetInput(1);
            // Input 3 is the list built by MemberListReduction1 and MemberListReduction2, so it is still in reverse order at this
            // point.
            FSharpList<Ast.stmt> args = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
            // Reversing restores source order: arguments a, b, c arrive as [c; b; a] and are
            // stored as [a; b; c]. Reverse builds a new list in time linear in the argument count
            // and leaves the immutable input list as it was.
            return Ast.stmt.NewCustomMemberFunctionBrackets(funcName, ListModule.Reverse<Ast.stmt>(args));
        }
        /// <summary>
        /// Shared instance of belravel, kept under the name dsf; it fills the same role as the
        /// Instance fields of the other classes.
        /// </summary>
        internal static readonly belravel dsf = new belravel();
    }
    /// <summary>
    /// Passes the node at position 1 through unchanged, so a rule with a single child adds no
    /// wrapper node to the tree.
    /// </summary>
    [Serializable]
    internal sealed class MemberReduction1 : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal MemberReduction1() {
        }
        public override object Invoke(IParseState parseState) {
            return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
        }
        internal static readonly MemberReduction1 Instance = new MemberReduction1();
    }
    [Serializable]
    internal sealed class MemberListReduction1 : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal MemberListReduction1() {
        }
        public override object Invoke(IParseState parseState) {
            // Starts an argument list with its first expression. Later expressions are prepended
            // by MemberListReduction2, so this element ends up last until the list is reversed.
            Ast.stmt expr = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            return FSharpList<Ast.stmt>.Cons(expr, FSharpList<Ast.stmt>.Empty);
        }
        internal static readonly MemberListReduction1 Instance = new MemberListReduction1();
    }
    [Serializable]
    internal sealed class MemberListReduction2 : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal MemberListReduction2() {
        }
        public override object Invoke(IParseState parseState) {
            // Position 1 holds the list built so far and position 3 the newest expression;
            // position 2 is not read.
            FSharpList<Ast.stmt> prevList = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(1));
            Ast.stmt newExpr = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
            // Prepending keeps each step constant time: for arguments a, b, c the value goes [a],
            // then [b; a], then [c; b; a], which belravel reverses once at the end.
            return FSharpList<Ast.stmt>.Cons(newExpr, prevList);
        }
        internal static readonly MemberListReduction2 Instance = new MemberListReduction2();
    }
    /// <summary>
    /// Wraps the statement list at position 1 in one StringExpression node, storing it exactly as
    /// received with no reversal, so its order is whatever the rule producing position 1 built.
    /// </summary>
    [Serializable]
    internal sealed class StringExpressionReduction1 : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal StringExpressionReduction1() {
        }
        public override object Invoke(IParseState parseState) {
            // UnboxGeneric expects an F# list here, not a single node; a single Ast.stmt at
            // position 1 would make this throw InvalidCastException.
            FSharpList<Ast.stmt> strList = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(1));
            return Ast.stmt.NewStringExpression(strList);
        }
        internal static readonly StringExpressionReduction1 Instance = new StringExpressionReduction1();
    }
    [Serializable]
    internal sealed class StringExpressionReduction2 : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal StringExpressionReduction2() {
        }
        public override object Invoke(IParseState parseState) {
            // Pass-through like MemberReduction1: the node at input 1 becomes the value of this rule.
            return LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
        }
        internal static readonly StringExpressionReduction2 Instance = new StringExpressionReduction2();
    }
    /// <summary>
    /// Combines the single statement at position 1 with the statement list at position 3, the
    /// opposite layout from MemberListReduction2, where the list comes first.
    /// </summary>
    [Serializable]
    internal sealed class StringStatementListReduction1 : FSharpFunc<IParseState, object> {
        [System.Diagnostics.DebuggerNonUserCode()]
        internal StringStatementListReduction1() {
        }
        public override object Invoke(IParseState parseState) {
            Ast.stmt newExpr = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
            FSharpList<Ast.stmt> prevList = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
            // Only the tail is reversed: the new statement stays at the head and the list from
            // position 3 follows in reverse order, so newExpr n with prevList [p; q] gives [n; q;
            // p]. Unlike MemberListReduction2, which leaves reversal to belravel, this reversal
            // runs on every reduction and costs time linear in the list length.
            return FSharpList<Ast.stmt>.Cons(newExpr, ListModule.Reverse<Ast.stmt>(prevList));
        }
        internal static readonly StringStatementListReduction1 Instance = new StringStatementListReduction1();
    }
}
