/*
 * Semantic actions for the statement rules of an FsYacc-style parser. Each sealed class has one
 * Invoke that reads the values of the matched rule's symbols from the IParseState by one-based
 * position with GetInput, unboxes or casts them, and returns a boxed Ast.stmt node or F# statement
 * list. Lists are grown by consing new items at the head, which leaves them newest-first. The
 * rules that consume a finished list call ListModule.Reverse before wrapping it in a List node.
 * Where a form leaves out a call argument list, a call result, a member statement list or a
 * filter, a Null node fills that constructor slot, so every argument is still a stmt.
 */
using System;
using System.Diagnostics;
using FSharp.Text.Parsing;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Pelvazo.Mdx.Parser
{
    public static partial class Pars
    {
        internal sealed partial class CreateSetReduction : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// Builds a CreateSet node from the symbols at positions 2, 4 and 6. Position 4 becomes
            /// the dimension argument and position 6 the subcube. The attribute list from position
            /// 2 is wrapped in an AttributeList node in the order it arrives, with no reversal
            /// step.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                // UnboxGeneric throws InvalidCastException if the value stored for this symbol is
                // not an FSharpList of stmt, so the rule's second symbol must carry a
                // statement-list value.
                FSharpList<Ast.stmt> attributes = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(2));
                string name = (string)parseState.GetInput(3);
                Ast.stmt dimension = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(4));
                Ast.stmt subcube = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(6));
                // Argument order matters to the node: dimension first, subcube second, attributes
                // last, which differs from the order the symbols are read from the stack.
                return Ast.stmt.NewCreateSet(dimension, subcube, Ast.stmt.NewAttributeList(attributes));
            }

            /// <summary>
            /// A single reusable action object. Invoke reads only its parseState argument and no
            /// instance data, so one instance can serve every reduction of this rule.
            /// </summary>
            internal static readonly CreateSetReduction Instance = new CreateSetReduction();
        }

        /// <summary>
        /// Starts a one-element statement list from the string token at position 1. For example, a
        /// token value X yields [String X] as an FSharpList, ready to be extended or consumed as a
        /// list.
        /// </summary>
        [Serializable]
        internal sealed class StatementListReduction : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// Internal, so instances can only be made inside this assembly, for example by the
            /// static Instance field below. DebuggerNonUserCode makes the debugger step over this
            /// empty body.
            /// </summary>
            [DebuggerNonUserCode]
            internal StatementListReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                // A plain C# cast: a non-string value at position 1 throws InvalidCastException,
                // while a null passes the cast unchanged and is handed to NewString as is.
                string text = (string)parseState.GetInput(1);
                // Cons onto Empty builds the single-item list. The returned object is the list
                // itself, boxed, so the rule that uses this value must unbox it as FSharpList of
                // stmt.
                return FSharpList<Ast.stmt>.Cons(Ast.stmt.NewString(text), FSharpList<Ast.stmt>.Empty);
            }

            /// <summary>
            /// Shared instance of this stateless action; creating more copies would behave
            /// identically.
            /// </summary>
            internal static readonly StatementListReduction Instance = new StatementListReduction();
        }

        /// <summary>
        /// Same shape as StatementListReduction: the string at position 1 becomes a String node and
        /// is returned as the only item of a new list.
        /// </summary>
        [Serializable]
        internal sealed class BracketsListReduction : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal BracketsListReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string text = (string)parseState.GetInput(1);
                // Returning a list rather than a bare node lets this value sit where a statement
                // list is expected, the same type the append rule unboxes at its position 1.
                return FSharpList<Ast.stmt>.Cons(Ast.stmt.NewString(text), FSharpList<Ast.stmt>.Empty);
            }

            internal static readonly BracketsListReduction Instance = new BracketsListReduction();
        }

        /// <summary>
        /// Same shape again: the string at position 1 is wrapped in a String node and returned as a
        /// one-item list.
        /// </summary>
        [Serializable]
        internal sealed class OptionalUriReduction : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal OptionalUriReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string text = (string)parseState.GetInput(1);
                return FSharpList<Ast.stmt>.Cons(Ast.stmt.NewString(text), FSharpList<Ast.stmt>.Empty);
            }

            internal static readonly OptionalUriReduction Instance = new OptionalUriReduction();
        }

        /// <summary>
        /// Builds a two-item list from the strings at positions 1 and 2, kept in source order with
        /// position 1 at the head. For example, tokens A and B yield [String A; String B].
        /// </summary>
        [Serializable]
        internal sealed class KeywordsListReduction : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal KeywordsListReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string first = (string)parseState.GetInput(1);
                string second = (string)parseState.GetInput(2);
                // Cons nests from the inside out: the inner call makes [second], and the outer
                // call prepends first, giving [first; second]. Because this list is already in
                // reading order, reversing it would put position 2 first.
                return FSharpList<Ast.stmt>.Cons(Ast.stmt.NewString(first), FSharpList<Ast.stmt>.Cons(Ast.stmt.NewString(second), FSharpList<Ast.stmt>.Empty));
            }

            internal static readonly KeywordsListReduction Instance = new KeywordsListReduction();
        }

        /// <summary>
        /// Builds a CreateSubcube node from only two symbols: the tuples statement at position 3
        /// and the expression at position 5, passed in that order.
        /// </summary>
        [Serializable]
        internal sealed class CreateSubcubeReduction : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal CreateSubcubeReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string cube = (string)parseState.GetInput(2);
                // Both statement symbols are unboxed before the node is built. A mismatched type
                // at position 3 or 5 throws InvalidCastException and no node is returned.
                Ast.stmt tuples = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
                Ast.stmt expression = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(5));
                return Ast.stmt.NewCreateSubcube(tuples, expression);
            }

            internal static readonly CreateSubcubeReduction Instance = new CreateSubcubeReduction();
        }

        /// <summary>
        /// Builds a DropAction node from the strings at positions 3 and 5, passed in that order as
        /// the cube and server-name arguments.
        /// </summary>
        [Serializable]
        internal sealed class DropActionReduction : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal DropActionReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string name = (string)parseState.GetInput(2);
                string cube = (string)parseState.GetInput(3);
                // Position 4 is skipped; the symbol read as serverName sits at position 5.
                string serverName = (string)parseState.GetInput(5);
                return Ast.stmt.NewDropAction(cube, serverName);
            }

            internal static readonly DropActionReduction Instance = new DropActionReduction();
        }

        /// <summary>
        /// Identical body to DropActionReduction: positions 3 and 5 become the two DropAction
        /// arguments, in the same order.
        /// </summary>
        [Serializable]
        internal sealed class DropActionReduction1 : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal DropActionReduction1()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string name = (string)parseState.GetInput(2);
                string cube = (string)parseState.GetInput(3);
                string serverName = (string)parseState.GetInput(5);
                return Ast.stmt.NewDropAction(cube, serverName);
            }

            internal static readonly DropActionReduction1 Instance = new DropActionReduction1();
        }

        /// <summary>
        /// Unscoped drop of a cell calculation: the name comes from position 4, the cube from
        /// position 6, and false is the third DropCellCalculation argument.
        /// </summary>
        [Serializable]
        internal sealed class DropCellCalculationReduction : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal DropCellCalculationReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string name = (string)parseState.GetInput(4);
                string cube = (string)parseState.GetInput(6);
                // The false flag is what separates this result from the scoped rules below, which
                // build the same node type with true.
                return Ast.stmt.NewDropCellCalculation(name, cube, false);
            }

            internal static readonly DropCellCalculationReduction Instance = new DropCellCalculationReduction();
        }

        /// <summary>
        /// Same body as DropCellCalculationReduction: name from position 4, cube from position 6,
        /// flag false.
        /// </summary>
        [Serializable]
        internal sealed class DropCellCalculationReduction1 : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal DropCellCalculationReduction1()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string name = (string)parseState.GetInput(4);
                string cube = (string)parseState.GetInput(6);
                return Ast.stmt.NewDropCellCalculation(name, cube, false);
            }

            internal static readonly DropCellCalculationReduction1 Instance = new DropCellCalculationReduction1();
        }

        /// <summary>
        /// Scoped drop: the scope string is at position 2, and the name and cube sit one position
        /// later than in the unscoped rule (5 and 7 against 4 and 6). The node gets true as its
        /// flag.
        /// </summary>
        [Serializable]
        internal sealed class DropScopedCellCalculationReduction : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal DropScopedCellCalculationReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string scope = (string)parseState.GetInput(2);
                string name = (string)parseState.GetInput(5);
                string cube = (string)parseState.GetInput(7);
                // Same argument order as the unscoped form, name then cube then flag, so consumers
                // of DropCellCalculation need only the boolean to tell the two forms apart.
                return Ast.stmt.NewDropCellCalculation(name, cube, true);
            }

            internal static readonly DropScopedCellCalculationReduction Instance = new DropScopedCellCalculationReduction();
        }

        /// <summary>
        /// Same body as DropScopedCellCalculationReduction: name from position 5, cube from
        /// position 7, flag true.
        /// </summary>
        [Serializable]
        internal sealed class DropScopedCellCalculationReduction1 : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal DropScopedCellCalculationReduction1()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string scope = (string)parseState.GetInput(2);
                string name = (string)parseState.GetInput(5);
                string cube = (string)parseState.GetInput(7);
                return Ast.stmt.NewDropCellCalculation(name, cube, true);
            }

            internal static readonly DropScopedCellCalculationReduction1 Instance = new DropScopedCellCalculationReduction1();
        }

        /// <summary>
        /// Builds a DropKpi node from the strings at positions 3 and 5, with the same positions and
        /// argument order as the DropAction rules.
        /// </summary>
        [Serializable]
        internal sealed class DropKpiReduction : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal DropKpiReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string name = (string)parseState.GetInput(2);
                string cube = (string)parseState.GetInput(3);
                string serverName = (string)parseState.GetInput(5);
                return Ast.stmt.NewDropKpi(cube, serverName);
            }

            internal static readonly DropKpiReduction Instance = new DropKpiReduction();
        }

        /// <summary>
        /// Identical body to DropKpiReduction, producing DropKpi from positions 3 and 5.
        /// </summary>
        [Serializable]
        internal sealed class DropKpiReduction1 : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal DropKpiReduction1()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string name = (string)parseState.GetInput(2);
                string cube = (string)parseState.GetInput(3);
                string serverName = (string)parseState.GetInput(5);
                return Ast.stmt.NewDropKpi(cube, serverName);
            }

            internal static readonly DropKpiReduction1 Instance = new DropKpiReduction1();
        }

        /// <summary>
        /// Builds a DropMember node whose content is a List node over the statement list at
        /// position 3, after restoring source order.
        /// </summary>
        [Serializable]
        internal sealed class DropMemberReduction : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal DropMemberReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string name = (string)parseState.GetInput(2);
                FSharpList<Ast.stmt> statements = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
                // The list arrives newest-first from AppendStatementReduction. For example,
                // members a, b, c accumulate as [c; b; a], and Reverse turns them back into List
                // [a; b; c]. Without the reversal, the node would list members backwards.
                return Ast.stmt.NewDropMember(Ast.stmt.NewList(ListModule.Reverse<Ast.stmt>(statements)));
            }

            internal static readonly DropMemberReduction Instance = new DropMemberReduction();
        }

        /// <summary>
        /// Seeds a statement list with the single statement at position 1, so a list of one item
        /// needs no append step. For example, statement a yields [a].
        /// </summary>
        [Serializable]
        internal sealed class SingleStatementListReduction : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal SingleStatementListReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                Ast.stmt statement = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
                return FSharpList<Ast.stmt>.Cons(statement, FSharpList<Ast.stmt>.Empty);
            }

            internal static readonly SingleStatementListReduction Instance = new SingleStatementListReduction();
        }

        /// <summary>
        /// Extends the list at position 1 with the statement at position 3 by consing it at the
        /// head, a constant-time step that leaves the list newest-first. Tracing a, b, c: the seed
        /// gives [a], then [b; a], then [c; b; a]. Each consumer calls ListModule.Reverse to
        /// recover [a; b; c].
        /// </summary>
        [Serializable]
        internal sealed class AppendStatementReduction : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal AppendStatementReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                FSharpList<Ast.stmt> statements = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(1));
                Ast.stmt statement = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
                // F# lists are immutable, so consing shares the existing list as the tail instead
                // of copying it, and the earlier list value stays valid.
                return FSharpList<Ast.stmt>.Cons(statement, statements);
            }

            internal static readonly AppendStatementReduction Instance = new AppendStatementReduction();
        }

        /// <summary>
        /// Pairs the identifier string at position 1 with the name string at position 3 in a
        /// CubeMember node, in that argument order.
        /// </summary>
        [Serializable]
        internal sealed class CubeMemberReduction : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal CubeMemberReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string identifier = (string)parseState.GetInput(1);
                string name = (string)parseState.GetInput(3);
                return Ast.stmt.NewCubeMember(identifier, name);
            }

            internal static readonly CubeMemberReduction Instance = new CubeMemberReduction();
        }

        /// <summary>
        /// Same body as CubeMemberReduction: identifier from position 1 and name from position 3.
        /// </summary>
        [Serializable]
        internal sealed class CubeMemberReduction1 : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal CubeMemberReduction1()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string identifier = (string)parseState.GetInput(1);
                string name = (string)parseState.GetInput(3);
                return Ast.stmt.NewCubeMember(identifier, name);
            }

            internal static readonly CubeMemberReduction1 Instance = new CubeMemberReduction1();
        }

        /// <summary>
        /// Same pattern as DropMemberReduction: the statement list at position 3 is reversed into
        /// source order, wrapped in a List node, and placed inside DropSet.
        /// </summary>
        [Serializable]
        internal sealed class DropSetReduction : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal DropSetReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string name = (string)parseState.GetInput(2);
                FSharpList<Ast.stmt> statements = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(3));
                // Leaving out the Reverse would store the items in reverse, since the list was
                // built by prepending.
                return Ast.stmt.NewDropSet(Ast.stmt.NewList(ListModule.Reverse<Ast.stmt>(statements)));
            }

            internal static readonly DropSetReduction Instance = new DropSetReduction();
        }

        /// <summary>
        /// Passes the single statement at position 3 straight to DropSubcube, with no list wrapping
        /// or reversal, unlike the member and set drops above.
        /// </summary>
        [Serializable]
        internal sealed class DropSubcubeReduction : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal DropSubcubeReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string name = (string)parseState.GetInput(2);
                Ast.stmt statement = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
                return Ast.stmt.NewDropSubcube(statement);
            }

            internal static readonly DropSubcubeReduction Instance = new DropSubcubeReduction();
        }

        /// <summary>
        /// Builds RefreshCube from one symbol: the filter statement at position 3. The two strings
        /// read at positions 1 and 2 do not reach the node.
        /// </summary>
        [Serializable]
        internal sealed class RefreshCubeReduction : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal RefreshCubeReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string name = (string)parseState.GetInput(1);
                string cube = (string)parseState.GetInput(2);
                Ast.stmt filter = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
                return Ast.stmt.NewRefreshCube(filter);
            }

            internal static readonly RefreshCubeReduction Instance = new RefreshCubeReduction();
        }

        /// <summary>
        /// Short update form: the dimension comes from position 3, the URI string from position 5
        /// and the member statement from position 7. The fourth argument is a Null node, the slot
        /// that the longer form fills with its statement list.
        /// </summary>
        [Serializable]
        internal sealed class UpdateMemberReduction : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal UpdateMemberReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string cubename = (string)parseState.GetInput(2);
                string dimension = (string)parseState.GetInput(3);
                string uri = (string)parseState.GetInput(5);
                Ast.stmt member1 = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(7));
                // NewNull(null) builds a Null union case rather than passing a CLR null, so the
                // fourth argument is still a stmt value.
                return Ast.stmt.NewUpdateMemberStatement(dimension, uri, member1, Ast.stmt.NewNull(null));
            }

            internal static readonly UpdateMemberReduction Instance = new UpdateMemberReduction();
        }

        /// <summary>
        /// Long update form: it uses the same positions 3, 5 and 7 as UpdateMemberReduction, plus a
        /// statement list at position 9.
        /// </summary>
        [Serializable]
        internal sealed class UpdateMemberWithStatementsReduction : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal UpdateMemberWithStatementsReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string cubename = (string)parseState.GetInput(2);
                string dimension = (string)parseState.GetInput(3);
                string uri = (string)parseState.GetInput(5);
                Ast.stmt member1 = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(7));
                FSharpList<Ast.stmt> statements = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(9));
                // The position-9 list is reversed into source order before wrapping, so List [a;
                // b] results from an accumulated [b; a].
                return Ast.stmt.NewUpdateMemberStatement(dimension, uri, member1, Ast.stmt.NewList(ListModule.Reverse<Ast.stmt>(statements)));
            }

            internal static readonly UpdateMemberWithStatementsReduction Instance = new UpdateMemberWithStatementsReduction();
        }

        /// <summary>
        /// Wraps the statement at position 1 in a DataManipulationStatement node without otherwise
        /// changing it.
        /// </summary>
        [Serializable]
        internal sealed class DataManipulationReduction : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal DataManipulationReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                Ast.stmt statement = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
                return Ast.stmt.NewDataManipulationStatement(statement);
            }

            internal static readonly DataManipulationReduction Instance = new DataManipulationReduction();
        }

        /// <summary>
        /// Same body as DataManipulationReduction: position 1 is wrapped in
        /// DataManipulationStatement.
        /// </summary>
        [Serializable]
        internal sealed class DataManipulationReduction1 : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal DataManipulationReduction1()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                Ast.stmt statement = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
                return Ast.stmt.NewDataManipulationStatement(statement);
            }

            internal static readonly DataManipulationReduction1 Instance = new DataManipulationReduction1();
        }

        /// <summary>
        /// Same body as DataManipulationReduction, wrapping the statement at position 1.
        /// </summary>
        [Serializable]
        internal sealed class DataManipulationReduction2 : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal DataManipulationReduction2()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                Ast.stmt statement = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
                return Ast.stmt.NewDataManipulationStatement(statement);
            }

            internal static readonly DataManipulationReduction2 Instance = new DataManipulationReduction2();
        }

        /// <summary>
        /// Same body as DataManipulationReduction, wrapping the statement at position 1.
        /// </summary>
        [Serializable]
        internal sealed class DataManipulationReduction3 : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal DataManipulationReduction3()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                Ast.stmt statement = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
                return Ast.stmt.NewDataManipulationStatement(statement);
            }

            internal static readonly DataManipulationReduction3 Instance = new DataManipulationReduction3();
        }

        /// <summary>
        /// Same body as DataManipulationReduction, wrapping the statement at position 1.
        /// </summary>
        [Serializable]
        internal sealed class DataManipulationReduction4 : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal DataManipulationReduction4()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                Ast.stmt statement = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(1));
                return Ast.stmt.NewDataManipulationStatement(statement);
            }

            internal static readonly DataManipulationReduction4 Instance = new DataManipulationReduction4();
        }

        /// <summary>
        /// Bare call: the callee statement at position 2 gets Null nodes in both the argument-list
        /// slot and the result slot.
        /// </summary>
        [Serializable]
        internal sealed class CallReduction : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal CallReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                Ast.stmt name = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                return Ast.stmt.NewCallStatement(name, Ast.stmt.NewNull(null), Ast.stmt.NewNull(null));
            }

            internal static readonly CallReduction Instance = new CallReduction();
        }

        /// <summary>
        /// Call with arguments: the statement list at position 4 is reversed into source order and
        /// wrapped in a List node, and the result slot stays Null.
        /// </summary>
        [Serializable]
        internal sealed class CallWithArgumentsReduction : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal CallWithArgumentsReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                Ast.stmt name = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                FSharpList<Ast.stmt> statements = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(4));
                // For example, arguments x, y accumulate as [y; x] and become CallStatement(name,
                // List [x; y], Null).
                return Ast.stmt.NewCallStatement(name, Ast.stmt.NewList(ListModule.Reverse<Ast.stmt>(statements)), Ast.stmt.NewNull(null));
            }

            internal static readonly CallWithArgumentsReduction Instance = new CallWithArgumentsReduction();
        }

        /// <summary>
        /// Call with a result but no arguments: the result statement sits at position 4 and goes
        /// into the third slot, while the argument slot is Null.
        /// </summary>
        [Serializable]
        internal sealed class CallWithResultReduction : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal CallWithResultReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                Ast.stmt name = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                Ast.stmt result = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(4));
                return Ast.stmt.NewCallStatement(name, Ast.stmt.NewNull(null), result);
            }

            internal static readonly CallWithResultReduction Instance = new CallWithResultReduction();
        }

        /// <summary>
        /// Call with arguments and a result: the arguments come from position 4 and the result from
        /// position 7. Across the four call rules the callee is always at position 2, and the
        /// result moves from position 4 to position 7 when arguments occupy position 4.
        /// </summary>
        [Serializable]
        internal sealed class CallWithArgumentsAndResultReduction : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal CallWithArgumentsAndResultReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                Ast.stmt name = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                FSharpList<Ast.stmt> statements = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<FSharpList<Ast.stmt>>(parseState.GetInput(4));
                Ast.stmt result = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(7));
                // For example, arguments accumulated as [y; x] and a result r give
                // CallStatement(name, List [x; y], r).
                return Ast.stmt.NewCallStatement(name, Ast.stmt.NewList(ListModule.Reverse<Ast.stmt>(statements)), result);
            }

            internal static readonly CallWithArgumentsAndResultReduction Instance = new CallWithArgumentsAndResultReduction();
        }

        /// <summary>
        /// Reads no symbols from the parse state: every match yields ClearCalculations over a Null
        /// node. The filtered variant below passes a real statement in that same slot.
        /// </summary>
        [Serializable]
        internal sealed class ClearCalculationsReduction : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal ClearCalculationsReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                return Ast.stmt.NewClearCalculations(Ast.stmt.NewNull(null));
            }

            internal static readonly ClearCalculationsReduction Instance = new ClearCalculationsReduction();
        }

        /// <summary>
        /// Filtered form: the statement at position 4 is passed as the ClearCalculations argument
        /// in place of the Null node.
        /// </summary>
        [Serializable]
        internal sealed class ClearCalculationsFilteredReduction : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal ClearCalculationsFilteredReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                Ast.stmt filter = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(4));
                return Ast.stmt.NewClearCalculations(filter);
            }

            internal static readonly ClearCalculationsFilteredReduction Instance = new ClearCalculationsFilteredReduction();
        }

        /// <summary>
        /// Wraps the query statement at position 2 in a DrillthroughStatement node. Position 1 is
        /// cast to string first, so a non-string value there throws before the node is built.
        /// </summary>
        [Serializable]
        internal sealed class DrillthroughReduction : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal DrillthroughReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string keyword = (string)parseState.GetInput(1);
                Ast.stmt query = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(2));
                return Ast.stmt.NewDrillthroughStatement(query);
            }

            internal static readonly DrillthroughReduction Instance = new DrillthroughReduction();
        }

        /// <summary>
        /// Reads maxRows at position 3 and the query at position 4, but passes them to the node as
        /// (query, maxRows), the opposite of their source order. Swapping the arguments would put
        /// the row limit in the query slot.
        /// </summary>
        [Serializable]
        internal sealed class DrillthroughMaxRowsReduction : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal DrillthroughMaxRowsReduction()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string keyword = (string)parseState.GetInput(1);
                string maxRowsKeyword = (string)parseState.GetInput(2);
                Ast.stmt maxRows = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(3));
                Ast.stmt query = LanguagePrimitives.IntrinsicFunctions.UnboxGeneric<Ast.stmt>(parseState.GetInput(4));
                return Ast.stmt.NewDrillthroughStatementMaxRows(query, maxRows);
            }

            internal static readonly DrillthroughMaxRowsReduction Instance = new DrillthroughMaxRowsReduction();
        }

        [Serializable]
        internal sealed partial class DrillThroughStatementReduction3 : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// Parameterless internal constructor with an empty body; DebuggerNonUserCode makes the
            /// debugger step over it.
            /// </summary>
            [DebuggerNonUserCode]
            internal DrillThroughStatementReduction3()
            {
            }
        }
    }
}
