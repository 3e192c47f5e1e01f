/*
 * Holds the semantic actions that an FsYacc-style LR parser runs when it reduces grammar rules for
 * data-definition statements. Each sealed class is an FSharpFunc<IParseState, object>. Its Invoke
 * reads the values of the rule's right-hand-side symbols with GetInput, which counts from 1, casts
 * them, and returns either a finished Ast stmt node or an F# list of stmt as a plain object. The
 * list actions add each new item at the head, so lists reach the statement actions newest-first,
 * and ListModule.Reverse puts them back in source order before they are wrapped. The statement
 * actions build AlterCube, CreateDimension, DropDimension and MoveDimension nodes, filling slots
 * that their rule does not supply with a Null node, a fixed tag string or a constant flag.
 */
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using FSharp.Text.Parsing;
using System;
using System.Diagnostics;
using static Pelvazo.Mdx.Parser.Ast;

namespace Pelvazo.Mdx.Parser
{
    public static partial class Pars
    {
        internal sealed partial class DataDefinitionStatementReduction8 : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// The parser calls this when it reduces the rule. Position 1 of the right-hand side
            /// already holds a built stmt, and the object returned here becomes the value of the
            /// rule's left-hand symbol for the next reduction up.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                stmt DataDefineStmt = (stmt)parseState.GetInput(1);
                // The finished definition statement is wrapped in the DataDefinitionStatement
                // case. DataDefinitionStatementReduction9 through DataDefinitionStatementReduction17 repeat this same action, one class per grammar rule that
                // uses it.
                return stmt.NewDataDefinitionStatement(DataDefineStmt);
            }

            /// <summary>
            /// One shared instance is enough because Invoke reads everything from the parse state
            /// and keeps nothing between calls. The readonly field is set once, when the class is
            /// initialized.
            /// </summary>
            internal static readonly Pars.DataDefinitionStatementReduction8 Instance = new Pars.DataDefinitionStatementReduction8();
        }

        /// <summary>
        /// This class and every class after it in this file are marked serializable. None of them
        /// declares an instance field, so an instance carries no data of its own.
        /// </summary>
        [Serializable]
        internal sealed class DataDefinitionStatementReduction9 : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// This is the single shared instance. Invoke uses no per-instance data, so every
            /// reduction of this rule can go through it, across parses as well.
            /// </summary>
            internal static readonly Pars.DataDefinitionStatementReduction9 Instance = new Pars.DataDefinitionStatementReduction9();

            /// <summary>
            /// The empty constructor is tagged so that a debugger with Just My Code enabled steps
            /// over it. Within this file it runs only to create Instance.
            /// </summary>
            [DebuggerNonUserCode]
            internal DataDefinitionStatementReduction9()
            {
            }

            /// <summary>
            /// The cast at position 1 assumes that the rule's first symbol carries a stmt. Any
            /// other value type there makes the cast throw InvalidCastException before a node is
            /// built.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                stmt DataDefineStmt = (stmt)parseState.GetInput(1);
                return stmt.NewDataDefinitionStatement(DataDefineStmt);
            }
        }

        [Serializable]
        internal sealed class DataDefinitionStatementReduction10 : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.DataDefinitionStatementReduction10 Instance = new Pars.DataDefinitionStatementReduction10();

            [DebuggerNonUserCode]
            internal DataDefinitionStatementReduction10()
            {
            }

            /// <summary>
            /// The result goes out as object because FSharpFunc&lt;IParseState, object&gt; fixes
            /// the return type. Whatever reads this value later must cast it back to stmt.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                stmt DataDefineStmt = (stmt)parseState.GetInput(1);
                return stmt.NewDataDefinitionStatement(DataDefineStmt);
            }
        }

        [Serializable]
        internal sealed class DataDefinitionStatementReduction11 : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.DataDefinitionStatementReduction11 Instance = new Pars.DataDefinitionStatementReduction11();

            [DebuggerNonUserCode]
            internal DataDefinitionStatementReduction11()
            {
            }

            /// <summary>
            /// GetInput(1) reads the value of the first right-hand-side symbol, not the first token
            /// of the statement. If the rule's symbols are reordered, this position has to move
            /// with them.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                stmt DataDefineStmt = (stmt)parseState.GetInput(1);
                return stmt.NewDataDefinitionStatement(DataDefineStmt);
            }
        }

        [Serializable]
        internal sealed class DataDefinitionStatementReduction12 : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.DataDefinitionStatementReduction12 Instance = new Pars.DataDefinitionStatementReduction12();

            [DebuggerNonUserCode]
            internal DataDefinitionStatementReduction12()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt DataDefineStmt = (stmt)parseState.GetInput(1);
                return stmt.NewDataDefinitionStatement(DataDefineStmt);
            }
        }

        [Serializable]
        internal sealed class DataDefinitionStatementReduction13 : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.DataDefinitionStatementReduction13 Instance = new Pars.DataDefinitionStatementReduction13();

            [DebuggerNonUserCode]
            internal DataDefinitionStatementReduction13()
            {
            }

            /// <summary>
            /// Each call builds a new DataDefinitionStatement node, so two reductions of this rule
            /// never share one wrapper object, even when they wrap the same inner stmt.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                stmt DataDefineStmt = (stmt)parseState.GetInput(1);
                return stmt.NewDataDefinitionStatement(DataDefineStmt);
            }
        }

        [Serializable]
        internal sealed class DataDefinitionStatementReduction14 : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.DataDefinitionStatementReduction14 Instance = new Pars.DataDefinitionStatementReduction14();

            [DebuggerNonUserCode]
            internal DataDefinitionStatementReduction14()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt DataDefineStmt = (stmt)parseState.GetInput(1);
                return stmt.NewDataDefinitionStatement(DataDefineStmt);
            }
        }

        [Serializable]
        internal sealed class DataDefinitionStatementReduction15 : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.DataDefinitionStatementReduction15 Instance = new Pars.DataDefinitionStatementReduction15();

            [DebuggerNonUserCode]
            internal DataDefinitionStatementReduction15()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt DataDefineStmt = (stmt)parseState.GetInput(1);
                return stmt.NewDataDefinitionStatement(DataDefineStmt);
            }
        }

        [Serializable]
        internal sealed class DataDefinitionStatementReduction16 : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.DataDefinitionStatementReduction16 Instance = new Pars.DataDefinitionStatementReduction16();

            [DebuggerNonUserCode]
            internal DataDefinitionStatementReduction16()
            {
            }

            /// <summary>
            /// Only position 1 is read here, so a rule with more symbols after it can still use
            /// this action, and the extra values are left on the parse stack untouched.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                stmt DataDefineStmt = (stmt)parseState.GetInput(1);
                return stmt.NewDataDefinitionStatement(DataDefineStmt);
            }
        }

        [Serializable]
        internal sealed class DataDefinitionStatementReduction17 : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.DataDefinitionStatementReduction17 Instance = new Pars.DataDefinitionStatementReduction17();

            [DebuggerNonUserCode]
            internal DataDefinitionStatementReduction17()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt DataDefineStmt = (stmt)parseState.GetInput(1);
                return stmt.NewDataDefinitionStatement(DataDefineStmt);
            }
        }

        [Serializable]
        internal sealed class AlterCubeStatementReduction1 : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.AlterCubeStatementReduction1 Instance = new Pars.AlterCubeStatementReduction1();

            [DebuggerNonUserCode]
            internal AlterCubeStatementReduction1()
            {
            }

            /// <summary>
            /// Positions 1 and 2 are read as strings and position 3 as a stmt. Each cast has to
            /// match the value type that the grammar gives the symbol at that position.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string cubeName = (string)parseState.GetInput(1);
                string fileName = (string)parseState.GetInput(2);
                stmt store = (stmt)parseState.GetInput(3);
                // The list arrives newest-first from AlterClauseListReduction2, so it must be reversed before it is
                // stored.
                FSharpList<stmt> expressionList = (FSharpList<stmt>)parseState.GetInput(4);
                // For example, clauses P, Q and R parsed in that order arrive as [R; Q; P], and
                // Reverse gives [P; Q; R]. That result is wrapped in a WhenStmtList node and
                // placed after store in the AlterCube node. Reverse returns a new list and leaves
                // the incoming one unchanged.
                stmt statementList = stmt.NewAlterCube(store, stmt.NewWhenStmtList(ListModule.Reverse<stmt>(expressionList)));
                return statementList;
            }
        }

        [Serializable]
        internal sealed class AlterCubeStatementReduction2 : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.AlterCubeStatementReduction2 Instance = new Pars.AlterCubeStatementReduction2();

            [DebuggerNonUserCode]
            internal AlterCubeStatementReduction2()
            {
            }

            /// <summary>
            /// This builds the same AlterCube shape as AlterCubeStatementReduction1, so later code
            /// sees one node kind whichever of the two rules matched. Only the way the first slot
            /// is produced differs.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string cubeName = (string)parseState.GetInput(1);
                string fileName = (string)parseState.GetInput(2);
                string pwString = (string)parseState.GetInput(3);
                // The clause list sits at position 4 here too, which is why the same Reverse and
                // WhenStmtList wrapping can follow.
                FSharpList<stmt> expressionList = (FSharpList<stmt>)parseState.GetInput(4);
                // Unlike AlterCubeStatementReduction1, input 3 here is a plain string. It is wrapped as an AttributeElement
                // so that NewAlterCube gets a stmt in the same slot.
                stmt statementList = stmt.NewAlterCube(stmt.NewAttributeElement(pwString), stmt.NewWhenStmtList(ListModule.Reverse<stmt>(expressionList)));
                return statementList;
            }
        }

        [Serializable]
        internal sealed class AlterClauseListReduction1 : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.AlterClauseListReduction1 Instance = new Pars.AlterClauseListReduction1();

            [DebuggerNonUserCode]
            internal AlterClauseListReduction1()
            {
            }

            /// <summary>
            /// This is the base case of the clause list. The first clause becomes a one-item list,
            /// so a list started here always holds at least one clause.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                stmt expression = (stmt)parseState.GetInput(1);
                // Consing onto Empty gives the list [expression]. This item ends up at the tail
                // once later clauses are pushed on the head.
                FSharpList<stmt> rs3 = FSharpList<stmt>.Cons(expression, FSharpList<stmt>.Empty);
                object obj = rs3;
                return obj;
            }
        }

        [Serializable]
        internal sealed class AlterClauseListReduction2 : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.AlterClauseListReduction2 Instance = new Pars.AlterClauseListReduction2();

            [DebuggerNonUserCode]
            internal AlterClauseListReduction2()
            {
            }

            /// <summary>
            /// This is the recursive case. Position 1 is the list so far and position 2 the next
            /// clause, so the rule is left-recursive and each clause is reduced after all the
            /// clauses before it.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                FSharpList<stmt> expressionList = (FSharpList<stmt>)parseState.GetInput(1);
                stmt expression = (stmt)parseState.GetInput(2);
                // Adding at the head costs O(1) and keeps the earlier list as the shared tail,
                // while adding at the end would copy the whole list for every clause. For example,
                // [B; A] with a new clause C gives [C; B; A].
                FSharpList<stmt> rs2 = FSharpList<stmt>.Cons(expression, expressionList);
                object obj = rs2;
                return obj;
            }
        }

        [Serializable]
        internal sealed class AlterClauseReduction1 : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.AlterClauseReduction1 Instance = new Pars.AlterClauseReduction1();

            [DebuggerNonUserCode]
            internal AlterClauseReduction1()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                // The single symbol's value passes through unchanged as the value of the rule,
                // with no new node around it. AlterClauseReduction3, AlterClauseReduction4 and AlterClauseReduction5 do the same.
                stmt Arguments = (stmt)parseState.GetInput(1);
                return Arguments;
            }
        }

        [Serializable]
        internal sealed class AlterClauseReduction2 : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.AlterClauseReduction2 Instance = new Pars.AlterClauseReduction2();

            [DebuggerNonUserCode]
            internal AlterClauseReduction2()
            {
            }

            /// <summary>
            /// This action also passes its single input through unchanged. The stmt produced for
            /// the sub-rule becomes the clause value as it is.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                stmt Arguments = (stmt)parseState.GetInput(1);
                return Arguments;
            }
        }

        [Serializable]
        internal sealed class AlterClauseReduction3 : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.AlterClauseReduction3 Instance = new Pars.AlterClauseReduction3();

            [DebuggerNonUserCode]
            internal AlterClauseReduction3()
            {
            }

            /// <summary>
            /// No node is built here, so the value returned is the very object that position 1
            /// held.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                stmt a = (stmt)parseState.GetInput(1);
                return a;
            }
        }

        [Serializable]
        internal sealed class AlterClauseReduction4 : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.AlterClauseReduction4 Instance = new Pars.AlterClauseReduction4();

            [DebuggerNonUserCode]
            internal AlterClauseReduction4()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt a = (stmt)parseState.GetInput(1);
                return a;
            }
        }

        [Serializable]
        internal sealed class AlterClauseReduction5 : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.AlterClauseReduction5 Instance = new Pars.AlterClauseReduction5();

            [DebuggerNonUserCode]
            internal AlterClauseReduction5()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt a = (stmt)parseState.GetInput(1);
                return a;
            }
        }

        [Serializable]
        internal sealed class CreateDimensionMemberClauseReduction1 : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.CreateDimensionMemberClauseReduction1 Instance = new Pars.CreateDimensionMemberClauseReduction1();

            [DebuggerNonUserCode]
            internal CreateDimensionMemberClauseReduction1()
            {
            }

            /// <summary>
            /// Position 1 is not read. Positions 2 and 3 are cast to string, and position 4 is the
            /// stmt that becomes the first slot of the CreateDimension node.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string cubeName = (string)parseState.GetInput(2);
                string file = (string)parseState.GetInput(3);
                stmt expList5 = (stmt)parseState.GetInput(4);
                // Without a property list, the second slot gets a Null node rather than an empty
                // List node. Code that reads this slot therefore has to handle both a Null node
                // and a List node.
                stmt statementList = stmt.NewCreateDimension(expList5, stmt.NewNull(null));
                return statementList;
            }
        }

        [Serializable]
        internal sealed class CreateDimensionMemberClauseReduction2 : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.CreateDimensionMemberClauseReduction2 Instance = new Pars.CreateDimensionMemberClauseReduction2();

            [DebuggerNonUserCode]
            internal CreateDimensionMemberClauseReduction2()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string cubeName = (string)parseState.GetInput(2);
                string file = (string)parseState.GetInput(3);
                stmt expList5 = (stmt)parseState.GetInput(4);
                // The list is read from position 6, and position 5 is skipped. If a symbol is
                // added or removed before it in the rule, this index has to change or the cast
                // fails.
                FSharpList<stmt> expressionList = (FSharpList<stmt>)parseState.GetInput(6);
                // Reversing restores source order. Properties written as X, Y arrive as [Y; X]
                // from CreateDimensionPropertyListReduction2 and are stored as a List node holding
                // [X; Y].
                stmt statementList = stmt.NewCreateDimension(expList5, stmt.NewList(ListModule.Reverse<stmt>(expressionList)));
                return statementList;
            }
        }

        [Serializable]
        internal sealed class CreateDimensionPropertyListReduction1 : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.CreateDimensionPropertyListReduction1 Instance = new Pars.CreateDimensionPropertyListReduction1();

            [DebuggerNonUserCode]
            internal CreateDimensionPropertyListReduction1()
            {
            }

            /// <summary>
            /// This action receives one already built property stmt at position 1 and starts a
            /// one-item list with it.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                stmt expression = (stmt)parseState.GetInput(1);
                // This starts the list that CreateDimensionPropertyListReduction2 extends. Because CreateDimensionPropertyListReduction2 puts new items at the head,
                // this item stays at the tail until the list is reversed.
                FSharpList<stmt> rs2 = FSharpList<stmt>.Cons(expression, FSharpList<stmt>.Empty);
                object obj = rs2;
                return obj;
            }
        }

        [Serializable]
        internal sealed class CreateDimensionPropertyListReduction2 : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.CreateDimensionPropertyListReduction2 Instance = new Pars.CreateDimensionPropertyListReduction2();

            [DebuggerNonUserCode]
            internal CreateDimensionPropertyListReduction2()
            {
            }

            /// <summary>
            /// Position 1 holds the list so far and position 3 the new property. Position 2,
            /// between them, is not read, so its value is dropped.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                FSharpList<stmt> expressionList = (FSharpList<stmt>)parseState.GetInput(1);
                stmt expression = (stmt)parseState.GetInput(3);
                // The new property goes to the head. For example, [X] with Y gives [Y; X], and a
                // third property Z gives [Z; Y; X], until a consumer reverses it.
                FSharpList<stmt> rs2 = FSharpList<stmt>.Cons(expression, expressionList);
                object obj = rs2;
                return obj;
            }
        }

        [Serializable]
        internal sealed class CreateDimensionPropertyReduction1 : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.CreateDimensionPropertyReduction1 Instance = new Pars.CreateDimensionPropertyReduction1();

            [DebuggerNonUserCode]
            internal CreateDimensionPropertyReduction1()
            {
            }

            /// <summary>
            /// Position 1 is cast to string and position 3 to stmt. Position 2, between the name
            /// and the expression, is not read.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string name = (string)parseState.GetInput(1);
                stmt Expression = (stmt)parseState.GetInput(3);
                // The name and the expression are stored in that order in a Property node, which
                // is the item type the property-list actions collect.
                stmt propertyStatement = stmt.NewProperty(name, Expression);
                return propertyStatement;
            }
        }

        [Serializable]
        internal sealed class RemoveDimensionMemberClauseReduction1 : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.RemoveDimensionMemberClauseReduction1 Instance = new Pars.RemoveDimensionMemberClauseReduction1();

            [DebuggerNonUserCode]
            internal RemoveDimensionMemberClauseReduction1()
            {
            }

            /// <summary>
            /// Position 1 is not read. Positions 2 and 3 are cast to string, and the list at
            /// position 4 supplies the node's content.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string cubeName = (string)parseState.GetInput(2);
                string dimName = (string)parseState.GetInput(3);
                // The list built by AlterClauseListReduction1 and AlterClauseListReduction2 is newest-first, so it is reversed before being
                // wrapped in a List node.
                FSharpList<stmt> expressionList = (FSharpList<stmt>)parseState.GetInput(4);
                // The literal "DIMENSION MEMBER" is wrapped as an AttributeElement and tags the
                // kind of drop. Every RemoveDimensionMemberClause action builds the same
                // DropDimension shape and differs only in this tag, the list position and the
                // flag, so changing a literal changes what later code sees.
                stmt statementList = stmt.NewDropDimension(stmt.NewAttributeElement("DIMENSION MEMBER"), stmt.NewList(ListModule.Reverse<stmt>(expressionList)), false);
                return statementList;
            }
        }

        [Serializable]
        internal sealed class RemoveDimensionMemberClauseReduction2 : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.RemoveDimensionMemberClauseReduction2 Instance = new Pars.RemoveDimensionMemberClauseReduction2();

            [DebuggerNonUserCode]
            internal RemoveDimensionMemberClauseReduction2()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string cubeName = (string)parseState.GetInput(2);
                string dimName = (string)parseState.GetInput(3);
                FSharpList<stmt> expressionList = (FSharpList<stmt>)parseState.GetInput(4);
                // The extra string comes after the list here, at position 5.
                // RemoveDimensionMemberClauseReduction6 reads its extra string at position 4,
                // before its list.
                string fileName = (string)parseState.GetInput(5);
                // This is the only drop action here that passes true as the last argument. It is
                // also the only one that reads a fifth input. Everything else matches RemoveDimensionMemberClauseReduction1.
                stmt statementList = stmt.NewDropDimension(stmt.NewAttributeElement("DIMENSION MEMBER"), stmt.NewList(ListModule.Reverse<stmt>(expressionList)), true);
                return statementList;
            }
        }

        [Serializable]
        internal sealed class RemoveDimensionMemberClauseReduction3 : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.RemoveDimensionMemberClauseReduction3 Instance = new Pars.RemoveDimensionMemberClauseReduction3();

            [DebuggerNonUserCode]
            internal RemoveDimensionMemberClauseReduction3()
            {
            }

            /// <summary>
            /// This rule has no dimension-name symbol, so the list moves up to position 3.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string cubeName = (string)parseState.GetInput(2);
                FSharpList<stmt> exp4List = (FSharpList<stmt>)parseState.GetInput(3);
                // The tag is "MEMBER". Apart from the tag and the list position, this node matches
                // the one built by RemoveDimensionMemberClauseReduction1.
                stmt statementList = stmt.NewDropDimension(stmt.NewAttributeElement("MEMBER"), stmt.NewList(ListModule.Reverse<stmt>(exp4List)), false);
                return statementList;
            }
        }

        [Serializable]
        internal sealed class RemoveDimensionMemberClauseReduction4 : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.RemoveDimensionMemberClauseReduction4 Instance = new Pars.RemoveDimensionMemberClauseReduction4();

            [DebuggerNonUserCode]
            internal RemoveDimensionMemberClauseReduction4()
            {
            }

            /// <summary>
            /// The positions match RemoveDimensionMemberClauseReduction1: strings at 2 and 3 and
            /// the list at 4.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string cubeName = (string)parseState.GetInput(2);
                string dimName = (string)parseState.GetInput(3);
                FSharpList<stmt> expressionList = (FSharpList<stmt>)parseState.GetInput(4);
                // Only the tag differs from RemoveDimensionMemberClauseReduction1. Here it is
                // "SESSION MEMBER", with the flag false.
                stmt statementList = stmt.NewDropDimension(stmt.NewAttributeElement("SESSION MEMBER"), stmt.NewList(ListModule.Reverse<stmt>(expressionList)), false);
                return statementList;
            }
        }

        [Serializable]
        internal sealed class RemoveDimensionMemberClauseReduction5 : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.RemoveDimensionMemberClauseReduction5 Instance = new Pars.RemoveDimensionMemberClauseReduction5();

            [DebuggerNonUserCode]
            internal RemoveDimensionMemberClauseReduction5()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string cubeName = (string)parseState.GetInput(2);
                string dimName = (string)parseState.GetInput(3);
                FSharpList<stmt> expressionList = (FSharpList<stmt>)parseState.GetInput(4);
                // The tag is "CALCULATED MEMBER". The list is reversed first, so its items keep
                // the order in which they were written.
                stmt statementList = stmt.NewDropDimension(stmt.NewAttributeElement("CALCULATED MEMBER"), stmt.NewList(ListModule.Reverse<stmt>(expressionList)), false);
                return statementList;
            }
        }

        [Serializable]
        internal sealed class RemoveDimensionMemberClauseReduction6 : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.RemoveDimensionMemberClauseReduction6 Instance = new Pars.RemoveDimensionMemberClauseReduction6();

            [DebuggerNonUserCode]
            internal RemoveDimensionMemberClauseReduction6()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string cubeName = (string)parseState.GetInput(2);
                string dimName = (string)parseState.GetInput(3);
                string fileName = (string)parseState.GetInput(4);
                // A string at position 4 pushes the list to position 5.
                FSharpList<stmt> expressionList = (FSharpList<stmt>)parseState.GetInput(5);
                // The tag is "SESSION CALCULATED MEMBER". The flag stays false even though this
                // rule reads an extra string, unlike RemoveDimensionMemberClauseReduction2.
                stmt statementList = stmt.NewDropDimension(stmt.NewAttributeElement("SESSION CALCULATED MEMBER"), stmt.NewList(ListModule.Reverse<stmt>(expressionList)), false);
                return statementList;
            }
        }

        [Serializable]
        internal sealed class RemoveDimensionMemberClauseReduction7 : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.RemoveDimensionMemberClauseReduction7 Instance = new Pars.RemoveDimensionMemberClauseReduction7();

            [DebuggerNonUserCode]
            internal RemoveDimensionMemberClauseReduction7()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string cubeName = (string)parseState.GetInput(2);
                FSharpList<stmt> expressionList = (FSharpList<stmt>)parseState.GetInput(3);
                // The tag is "SET", and the list comes from position 3 because, as in
                // RemoveDimensionMemberClauseReduction3, no dimension name is read.
                stmt statementList = stmt.NewDropDimension(stmt.NewAttributeElement("SET"), stmt.NewList(ListModule.Reverse<stmt>(expressionList)), false);
                return statementList;
            }
        }

        [Serializable]
        internal sealed class RemoveDimensionMemberClauseReduction8 : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.RemoveDimensionMemberClauseReduction8 Instance = new Pars.RemoveDimensionMemberClauseReduction8();

            [DebuggerNonUserCode]
            internal RemoveDimensionMemberClauseReduction8()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                // Here the list is input 4 and nothing is read from positions 1 to 3. In RemoveDimensionMemberClauseReduction9 the
                // list is input 5. Each position has to match its grammar rule, or the cast throws
                // InvalidCastException.
                FSharpList<stmt> expressionList = (FSharpList<stmt>)parseState.GetInput(4);
                // The tag is "CELL CALCULATION". The node shape is the same as in the other drop
                // actions, so only the tag tells the kinds apart.
                stmt statementList = stmt.NewDropDimension(stmt.NewAttributeElement("CELL CALCULATION"), stmt.NewList(ListModule.Reverse<stmt>(expressionList)), false);
                return statementList;
            }
        }

        [Serializable]
        internal sealed class RemoveDimensionMemberClauseReduction9 : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.RemoveDimensionMemberClauseReduction9 Instance = new Pars.RemoveDimensionMemberClauseReduction9();

            [DebuggerNonUserCode]
            internal RemoveDimensionMemberClauseReduction9()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string cubeName = (string)parseState.GetInput(2);
                // The list is input 5 here, one position later than in RemoveDimensionMemberClauseReduction8, which builds the same
                // kind of node with a different tag.
                FSharpList<stmt> expressionList = (FSharpList<stmt>)parseState.GetInput(5);
                // The tag is "SESSION CELL CALCULATION". Reverse again turns the newest-first list
                // back into source order before it is wrapped in a List node.
                stmt statementList = stmt.NewDropDimension(stmt.NewAttributeElement("SESSION CELL CALCULATION"), stmt.NewList(ListModule.Reverse<stmt>(expressionList)), false);
                return statementList;
            }
        }

        [Serializable]
        internal sealed class RemoveDimensionMemberClauseReduction10 : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.RemoveDimensionMemberClauseReduction10 Instance = new Pars.RemoveDimensionMemberClauseReduction10();

            [DebuggerNonUserCode]
            internal RemoveDimensionMemberClauseReduction10()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string cubeName = (string)parseState.GetInput(2);
                FSharpList<stmt> expressionList = (FSharpList<stmt>)parseState.GetInput(3);
                // The tag is "ACTION". Like RemoveDimensionMemberClauseReduction3 and
                // RemoveDimensionMemberClauseReduction7, this action reads the list from position
                // 3.
                stmt statementList = stmt.NewDropDimension(stmt.NewAttributeElement("ACTION"), stmt.NewList(ListModule.Reverse<stmt>(expressionList)), false);
                return statementList;
            }
        }

        [Serializable]
        internal sealed class MoveDimensionMemberClauseReduction1 : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.MoveDimensionMemberClauseReduction1 Instance = new Pars.MoveDimensionMemberClauseReduction1();

            [DebuggerNonUserCode]
            internal MoveDimensionMemberClauseReduction1()
            {
            }

            /// <summary>
            /// All six positions are cast. Strings sit at 1, 2, 3 and 5, and stmt values sit at 4
            /// and 6, so the two expressions alternate with string symbols.
            /// </summary>
            public override object Invoke(IParseState parseState)
            {
                string cubeName = (string)parseState.GetInput(1);
                string dimName = (string)parseState.GetInput(2);
                string toDo = (string)parseState.GetInput(3);
                stmt exp1 = (stmt)parseState.GetInput(4);
                string toWhere = (string)parseState.GetInput(5);
                stmt exp2 = (stmt)parseState.GetInput(6);
                // Only the two stmt values reach the node, in their rule order. The third slot is
                // always a Null node and the last argument is always false in this action.
                stmt statementList = stmt.NewMoveDimension(exp1, exp2, stmt.NewNull(null), false);
                return statementList;
            }
        }
    }
}
