/*
 * Holds reduction actions for an MDX grammar parser built on FSharp.Text.Parsing. Each class's
 * Invoke reads the values of a rule's right-hand-side symbols by 1-based position from the
 * IParseState and returns the AST node or list for that rule. The FunctionReduction classes build
 * Ast.stmt nodes: Function nodes pair a function kind with an argument list, while CustomFunction
 * and VbaFunction nodes also carry strings read from the parse state. AxisFunctionListReduction1
 * and 2 accumulate lists head-first, and the function reductions reverse such lists back into
 * source order before storing them. Every class exposes one static Instance, and the last three
 * wrap token-tag lookup, token-data lookup and parse-error handling as F# function values.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;


namespace Pelvazo.Mdx.Parser
{
    public static partial class Pars
    {
        internal sealed partial class FunctionReduction131 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            /// <summary>
            /// Builds a FunctionStrToTuple node whose arguments are the list at position 3 in
            /// source order, followed by an AttributeElement made from the string at position 5.
            /// </summary>
            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                // Each GetInput index is the 1-based position of a symbol in the rule's right-hand
                // side; the string cast throws InvalidCastException if that slot holds a
                // non-string object.
                string arguments = (string)((string)parseState.GetInput(1));
                // UnboxGeneric casts the boxed slot value back to the list type and throws if it
                // holds some other type. Lists built the way AxisFunctionListReduction2 builds
                // them hold the newest item first, which is why this one is reversed below.
                FSharpList<Ast.stmt> currentMember = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
                string id = (string)((string)parseState.GetInput(5));
                // The attribute is consed onto the head before the reversal, so it ends up last:
                // with a list of [m2; m1], Cons gives [attr; m2; m1] and Reverse gives [m1; m2;
                // attr].
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionStrToTuple(null), ListModule.Reverse<Ast.stmt>(FSharpList<Ast.stmt>.Cons(Ast.stmt.NewAttributeElement(id), currentMember)));
            }

            /// <summary>
            /// Shared instance, so a new object is not needed each time this reduction runs.
            /// </summary>
            internal static readonly FunctionReduction131 Instance = new FunctionReduction131();
        }
        /// <summary>
        /// Reduction for SetToArray: the list at position 3 is reversed into source order and
        /// becomes the Function node's argument list. An empty list gives a node with no arguments,
        /// since reversing Empty yields Empty.
        /// </summary>
        [Serializable]
        internal sealed class FunctionReduction132 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            /// <summary>
            /// Internal and empty, so no state is set up and code outside the assembly cannot
            /// create one; the static Instance below is one such object.
            /// </summary>
            [DebuggerNonUserCode()]
            internal FunctionReduction132()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string arguments = (string)((string)parseState.GetInput(1));
                FSharpList<Ast.stmt> exprs_member = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionSetToArray(null), ListModule.Reverse<Ast.stmt>(exprs_member));
            }

            /// <summary>
            /// The class declares no instance fields, so this single object behaves the same for
            /// every parse.
            /// </summary>
            internal static readonly FunctionReduction132 Instance = new FunctionReduction132();
        }
        /// <summary>
        /// Builds the this-function node with no argument list at all. It uses
        /// NewFunctionNoParamaters rather than NewFunction with an empty list, so code reading the
        /// tree meets a different node shape here than for the empty Leaves call in
        /// FunctionReduction134.
        /// </summary>
        [Serializable]
        internal sealed class FunctionReduction133 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [DebuggerNonUserCode()]
            internal FunctionReduction133()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string arguments = (string)((string)parseState.GetInput(1));
                // The function kind constructors receive null here, as in every kind constructor
                // call in this file.
                return Ast.stmt.NewFunctionNoParamaters(Ast.stmt.NewFunctionThis(null));
            }

            internal static readonly FunctionReduction133 Instance = new FunctionReduction133();
        }
        [Serializable]
        internal sealed class FunctionReduction134 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [DebuggerNonUserCode()]
            internal FunctionReduction134()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string arguments = (string)((string)parseState.GetInput(1));
                // Leaves written without arguments gives an empty argument list. FunctionReduction135 handles the
                // form with arguments, and both use the same function kind.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionLeaves(null), FSharpList<Ast.stmt>.Empty);
            }

            internal static readonly FunctionReduction134 Instance = new FunctionReduction134();
        }
        [Serializable]
        internal sealed class FunctionReduction135 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [DebuggerNonUserCode()]
            internal FunctionReduction135()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string arguments = (string)((string)parseState.GetInput(1));
                FSharpList<Ast.stmt> member = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
                // Reversal leaves a one-item list [x] unchanged and turns [c; b; a] into [a; b;
                // c].
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionLeaves(null), ListModule.Reverse<Ast.stmt>(member));
            }

            internal static readonly FunctionReduction135 Instance = new FunctionReduction135();
        }
        [Serializable]
        internal sealed class FunctionReduction136 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [DebuggerNonUserCode()]
            internal FunctionReduction136()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string arguments = (string)((string)parseState.GetInput(1));
                FSharpList<Ast.stmt> member = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
                // The KPI lookups from here through FunctionReduction142 differ only in function kind, and each
                // reverses its member list into source order.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionKPICurrentTimeMember(null), ListModule.Reverse<Ast.stmt>(member));
            }

            internal static readonly FunctionReduction136 Instance = new FunctionReduction136();
        }
        [Serializable]
        internal sealed class FunctionReduction137 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [DebuggerNonUserCode()]
            internal FunctionReduction137()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string arguments = (string)((string)parseState.GetInput(1));
                FSharpList<Ast.stmt> member = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
                // Same shape as FunctionReduction136; only the function kind differs.
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionKPIGoal(null), ListModule.Reverse<Ast.stmt>(member));
            }

            internal static readonly FunctionReduction137 Instance = new FunctionReduction137();
        }
        [Serializable]
        internal sealed class FunctionReduction138 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [DebuggerNonUserCode()]
            internal FunctionReduction138()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string arguments = (string)((string)parseState.GetInput(1));
                FSharpList<Ast.stmt> member = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionKPIStatus(null), ListModule.Reverse<Ast.stmt>(member));
            }

            internal static readonly FunctionReduction138 Instance = new FunctionReduction138();
        }
        [Serializable]
        internal sealed class FunctionReduction139 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [DebuggerNonUserCode()]
            internal FunctionReduction139()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string arguments = (string)((string)parseState.GetInput(1));
                FSharpList<Ast.stmt> member = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionKPITrend(null), ListModule.Reverse<Ast.stmt>(member));
            }

            internal static readonly FunctionReduction139 Instance = new FunctionReduction139();
        }
        [Serializable]
        internal sealed class FunctionReduction140 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [DebuggerNonUserCode()]
            internal FunctionReduction140()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string arguments = (string)((string)parseState.GetInput(1));
                FSharpList<Ast.stmt> member = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionKPIWeight(null), ListModule.Reverse<Ast.stmt>(member));
            }

            internal static readonly FunctionReduction140 Instance = new FunctionReduction140();
        }
        [Serializable]
        internal sealed class FunctionReduction141 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [DebuggerNonUserCode()]
            internal FunctionReduction141()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string arguments = (string)((string)parseState.GetInput(1));
                FSharpList<Ast.stmt> member = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionKPIValue(null), ListModule.Reverse<Ast.stmt>(member));
            }

            internal static readonly FunctionReduction141 Instance = new FunctionReduction141();
        }
        /// <summary>
        /// Builds a NonEmpty function node rather than a KPI one; apart from the kind, the shape
        /// matches FunctionReduction136 to 141.
        /// </summary>
        [Serializable]
        internal sealed class FunctionReduction142 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [DebuggerNonUserCode()]
            internal FunctionReduction142()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string arguments = (string)((string)parseState.GetInput(1));
                FSharpList<Ast.stmt> member = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
                return Ast.stmt.NewFunction(Ast.stmt.NewFunctionNonEmpty(null), ListModule.Reverse<Ast.stmt>(member));
            }

            internal static readonly FunctionReduction142 Instance = new FunctionReduction142();
        }
        /// <summary>
        /// Custom function with no arguments: the string at position 1 becomes the node's first
        /// field and the argument list is Empty.
        /// </summary>
        [Serializable]
        internal sealed class FunctionReduction143 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [DebuggerNonUserCode()]
            internal FunctionReduction143()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string arguments = (string)((string)parseState.GetInput(1));
                // The result matches what FunctionReduction144 produces when its list is empty,
                // because reversing Empty gives Empty.
                return Ast.stmt.NewCustomFunction(arguments, FSharpList<Ast.stmt>.Empty);
            }

            internal static readonly FunctionReduction143 Instance = new FunctionReduction143();
        }
        [Serializable]
        internal sealed class FunctionReduction144 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [DebuggerNonUserCode()]
            internal FunctionReduction144()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string arguments = (string)((string)parseState.GetInput(1));
                // The list is read from position 3; position 2 is not read.
                FSharpList<Ast.stmt> exprs_member = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
                // Same custom function node as FunctionReduction143, with the arguments reversed into source order.
                return Ast.stmt.NewCustomFunction(arguments, ListModule.Reverse<Ast.stmt>(exprs_member));
            }

            internal static readonly FunctionReduction144 Instance = new FunctionReduction144();
        }
        [Serializable]
        internal sealed class FunctionReduction145 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [DebuggerNonUserCode()]
            internal FunctionReduction145()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string arguments = (string)((string)parseState.GetInput(1));
                // Positions 1 to 3 supply the three strings of the script-language call in order.
                // FunctionReduction146 builds an identical node for its own production.
                string values = (string)((string)parseState.GetInput(2));
                string id = (string)((string)parseState.GetInput(3));
                // The trailing list is Empty rather than null, which is the same value
                // FunctionReduction147 stores when its reversed list is empty, so both forms can
                // be walked alike.
                return Ast.stmt.NewVbaFunction(arguments, values, id, FSharpList<Ast.stmt>.Empty);
            }

            internal static readonly FunctionReduction145 Instance = new FunctionReduction145();
        }
        [Serializable]
        internal sealed class FunctionReduction146 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [DebuggerNonUserCode()]
            internal FunctionReduction146()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string arguments = (string)((string)parseState.GetInput(1));
                string values = (string)((string)parseState.GetInput(2));
                string id = (string)((string)parseState.GetInput(3));
                return Ast.stmt.NewVbaFunction(arguments, values, id, FSharpList<Ast.stmt>.Empty);
            }

            internal static readonly FunctionReduction146 Instance = new FunctionReduction146();
        }
        /// <summary>
        /// VbaFunction with a trailing call list. Position 4 is not read; only the three strings
        /// and the list at position 5 feed the node.
        /// </summary>
        [Serializable]
        internal sealed class FunctionReduction147 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [DebuggerNonUserCode()]
            internal FunctionReduction147()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                string arguments = (string)((string)parseState.GetInput(1));
                string values = (string)((string)parseState.GetInput(2));
                string id = (string)((string)parseState.GetInput(3));
                // Position 5 holds the trailing call list, still newest-first, so it is reversed
                // before it is stored. FunctionReduction148 builds the same node.
                FSharpList<Ast.stmt> additionalFunc = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(5));
                // With calls f then g at position 5 held as [g; f], the node stores [f; g].
                return Ast.stmt.NewVbaFunction(arguments, values, id, ListModule.Reverse<Ast.stmt>(additionalFunc));
            }

            internal static readonly FunctionReduction147 Instance = new FunctionReduction147();
        }
        [Serializable]
        internal sealed class FunctionReduction148 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [DebuggerNonUserCode()]
            internal FunctionReduction148()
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

            internal static readonly FunctionReduction148 Instance = new FunctionReduction148();
        }
        /// <summary>
        /// Starts a list with a single element, giving [member]. AxisFunctionListReduction2 then
        /// extends that list one member at a time.
        /// </summary>
        [Serializable]
        internal sealed class AxisFunctionListReduction1 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [DebuggerNonUserCode()]
            internal AxisFunctionListReduction1()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                Ast.stmt member = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
                return FSharpList<Ast.stmt>.Cons(member, FSharpList<Ast.stmt>.Empty);
            }

            internal static readonly AxisFunctionListReduction1 Instance = new AxisFunctionListReduction1();
        }
        /// <summary>
        /// Extends a list: the existing list is at position 1 and the new member is at position 2.
        /// Cons puts the member at the head in constant time, so members a, b, c in that order give
        /// [a], then [b; a], then [c; b; a]. That head-first order is why the function reductions
        /// reverse these lists.
        /// </summary>
        [Serializable]
        internal sealed class AxisFunctionListReduction2 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [DebuggerNonUserCode()]
            internal AxisFunctionListReduction2()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                FSharpList<Ast.stmt> exprs = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(1));
                Ast.stmt member = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                // The existing list is shared as the tail rather than copied, since FSharpList is
                // immutable.
                return FSharpList<Ast.stmt>.Cons(member, exprs);
            }

            internal static readonly AxisFunctionListReduction2 Instance = new AxisFunctionListReduction2();
        }
        /// <summary>
        /// Wraps the statement at position 2 in a Parenthesis node. Only that position is read, so
        /// the symbols around it add nothing to the tree.
        /// </summary>
        [Serializable]
        internal sealed class ActionFunctionStmtReduction1 : FSharpFunc<FSharp.Text.Parsing.IParseState, object>
        {
            [DebuggerNonUserCode()]
            internal ActionFunctionStmtReduction1()
            {
            }

            public override object Invoke(FSharp.Text.Parsing.IParseState parseState)
            {
                Ast.stmt expr = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                return Ast.stmt.NewParenthesis(expr);
            }

            internal static readonly ActionFunctionStmtReduction1 Instance = new ActionFunctionStmtReduction1();
        }
        /// <summary>
        /// Adapts tagOfToken to an FSharpFunc so it can be passed as a token-to-int function value.
        /// Each call returns the integer tag of the given token.
        /// </summary>
        [Serializable]
        internal sealed class alw : FSharpFunc<token, int>
        {
            [DebuggerNonUserCode()]
            internal alw()
            {
            }

            public override int Invoke(token t)
            {
                return tagOfToken(t);
            }

            internal static readonly alw Instance = new alw();
        }
        /// <summary>
        /// Adapts _fsyacc_dataOfToken in the same way, returning the value a token carries as
        /// object.
        /// </summary>
        [Serializable]
        internal sealed class alx : FSharpFunc<token, object>
        {
            [DebuggerNonUserCode()]
            internal alx()
            {
            }

            public override object Invoke(token t)
            {
                return _fsyacc_dataOfToken(t);
            }

            internal static readonly alx Instance = new alx();
        }
        /// <summary>
        /// Parse-error callback in the ParseErrorContext form that FSharp.Text.Parsing uses.
        /// </summary>
        [Serializable]
        internal sealed class aly : FSharpFunc<FSharp.Text.Parsing.ParseErrorContext<token>, Unit>
        {
            [DebuggerNonUserCode()]
            internal aly()
            {
            }

            public override Unit Invoke(FSharp.Text.Parsing.ParseErrorContext<token> ctxt)
            {
                string message = ctxt.Message;
                // F# represents unit as null, so this returns normally and raises nothing for the
                // error context it receives.
                return null;
            }

            internal static readonly aly Instance = new aly();
        }
    }
}
