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
        internal sealed partial class jw : FSharpFunc<IParseState, object>
        {
            public override object Invoke(IParseState parseState)
            {
                // GetInput is 1-based: GetInput(1) is the value of the first symbol on the rule's
                // right-hand side. The value returned from Invoke becomes the value of the reduced
                // nonterminal, boxed as object.
                stmt DataDefineStmt = (stmt)parseState.GetInput(1);
                // The finished definition statement is wrapped in the DataDefinitionStatement
                // case. jx through kf repeat this same action, one class per grammar rule that
                // uses it.
                return stmt.NewDataDefinitionStatement(DataDefineStmt);
            }

            /// <summary>
            /// Invoke keeps no state, so one shared instance serves every reduction of this rule.
            /// </summary>
            internal static readonly Pars.jw daz = new Pars.jw();
        }

        [Serializable]
        internal sealed class jx : FSharpFunc<IParseState, object>
        {
            /// <summary>
            /// There is one shared instance because Invoke reads only its argument.
            /// </summary>
            internal static readonly Pars.jx dba = new Pars.jx();

            [DebuggerNonUserCode]
            internal jx()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt DataDefineStmt = (stmt)parseState.GetInput(1);
                return stmt.NewDataDefinitionStatement(DataDefineStmt);
            }
        }

        [Serializable]
        internal sealed class jy : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.jy dbb = new Pars.jy();

            [DebuggerNonUserCode]
            internal jy()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt DataDefineStmt = (stmt)parseState.GetInput(1);
                return stmt.NewDataDefinitionStatement(DataDefineStmt);
            }
        }

        [Serializable]
        internal sealed class jz : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.jz dbc = new Pars.jz();

            [DebuggerNonUserCode]
            internal jz()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt DataDefineStmt = (stmt)parseState.GetInput(1);
                return stmt.NewDataDefinitionStatement(DataDefineStmt);
            }
        }

        [Serializable]
        internal sealed class ka : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.ka dbd = new Pars.ka();

            [DebuggerNonUserCode]
            internal ka()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt DataDefineStmt = (stmt)parseState.GetInput(1);
                return stmt.NewDataDefinitionStatement(DataDefineStmt);
            }
        }

        [Serializable]
        internal sealed class kb : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.kb dbe = new Pars.kb();

            [DebuggerNonUserCode]
            internal kb()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt DataDefineStmt = (stmt)parseState.GetInput(1);
                return stmt.NewDataDefinitionStatement(DataDefineStmt);
            }
        }

        [Serializable]
        internal sealed class kc : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.kc dbf = new Pars.kc();

            [DebuggerNonUserCode]
            internal kc()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt DataDefineStmt = (stmt)parseState.GetInput(1);
                return stmt.NewDataDefinitionStatement(DataDefineStmt);
            }
        }

        [Serializable]
        internal sealed class kd : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.kd dbg = new Pars.kd();

            [DebuggerNonUserCode]
            internal kd()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt DataDefineStmt = (stmt)parseState.GetInput(1);
                return stmt.NewDataDefinitionStatement(DataDefineStmt);
            }
        }

        [Serializable]
        internal sealed class ke : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.ke dbh = new Pars.ke();

            [DebuggerNonUserCode]
            internal ke()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt DataDefineStmt = (stmt)parseState.GetInput(1);
                return stmt.NewDataDefinitionStatement(DataDefineStmt);
            }
        }

        [Serializable]
        internal sealed class kf : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.kf dbi = new Pars.kf();

            [DebuggerNonUserCode]
            internal kf()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt DataDefineStmt = (stmt)parseState.GetInput(1);
                return stmt.NewDataDefinitionStatement(DataDefineStmt);
            }
        }

        [Serializable]
        internal sealed class kg : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.kg dbj = new Pars.kg();

            [DebuggerNonUserCode]
            internal kg()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                // Every input is cast, even the ones not placed in the node. A grammar change that
                // moves a symbol of another type into this position fails here with
                // InvalidCastException.
                string cubeName = (string)parseState.GetInput(1);
                string fileName = (string)parseState.GetInput(2);
                stmt store = (stmt)parseState.GetInput(3);
                // The list arrives newest-first from kj, so it must be reversed before it is
                // stored.
                FSharpList<stmt> expressionList = (FSharpList<stmt>)parseState.GetInput(4);
                // Reverse puts the newest-first list back into written order before it becomes the
                // WhenStmtList. Without it the clauses would come out backwards: [c; b; a] goes in
                // and [a; b; c] comes out.
                stmt statementList = stmt.NewAlterCube(store, stmt.NewWhenStmtList(ListModule.Reverse<stmt>(expressionList)));
                return statementList;
            }
        }

        [Serializable]
        internal sealed class kh : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.kh dbk = new Pars.kh();

            [DebuggerNonUserCode]
            internal kh()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string cubeName = (string)parseState.GetInput(1);
                string fileName = (string)parseState.GetInput(2);
                string pwString = (string)parseState.GetInput(3);
                FSharpList<stmt> expressionList = (FSharpList<stmt>)parseState.GetInput(4);
                // Unlike kg, input 3 here is a plain string. It is wrapped as an AttributeElement
                // so that NewAlterCube gets a stmt in the same slot.
                stmt statementList = stmt.NewAlterCube(stmt.NewAttributeElement(pwString), stmt.NewWhenStmtList(ListModule.Reverse<stmt>(expressionList)));
                return statementList;
            }
        }

        [Serializable]
        internal sealed class ki : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.ki dbl = new Pars.ki();

            [DebuggerNonUserCode]
            internal ki()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt expression = (stmt)parseState.GetInput(1);
                // This starts a one-item list. Later items are consed in front of it, so this
                // first item sits last until a consumer reverses the list.
                FSharpList<stmt> rs3 = FSharpList<stmt>.Cons(expression, FSharpList<stmt>.Empty);
                object obj = rs3;
                return obj;
            }
        }

        [Serializable]
        internal sealed class kj : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.kj dbm = new Pars.kj();

            [DebuggerNonUserCode]
            internal kj()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                FSharpList<stmt> expressionList = (FSharpList<stmt>)parseState.GetInput(1);
                stmt expression = (stmt)parseState.GetInput(2);
                // Cons puts the new item at the head, so this list grows newest-first. Rules that
                // consume it call ListModule.Reverse to get written order back. For items a, b, c
                // it grows as [a], then [b; a], then [c; b; a]. Consing costs the same at any
                // length, while appending at the tail would copy the whole list each time.
                FSharpList<stmt> rs2 = FSharpList<stmt>.Cons(expression, expressionList);
                object obj = rs2;
                return obj;
            }
        }

        [Serializable]
        internal sealed class kk : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.kk dbn = new Pars.kk();

            [DebuggerNonUserCode]
            internal kk()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                // The single symbol's value passes through unchanged as the value of the rule,
                // with no new node around it. km, kn and ko do the same.
                stmt Arguments = (stmt)parseState.GetInput(1);
                return Arguments;
            }
        }

        [Serializable]
        internal sealed class kl : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.kl dbo = new Pars.kl();

            [DebuggerNonUserCode]
            internal kl()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt Arguments = (stmt)parseState.GetInput(1);
                return Arguments;
            }
        }

        [Serializable]
        internal sealed class km : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.km dbp = new Pars.km();

            [DebuggerNonUserCode]
            internal km()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt a = (stmt)parseState.GetInput(1);
                return a;
            }
        }

        [Serializable]
        internal sealed class kn : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.kn dbq = new Pars.kn();

            [DebuggerNonUserCode]
            internal kn()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt a = (stmt)parseState.GetInput(1);
                return a;
            }
        }

        [Serializable]
        internal sealed class ko : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.ko dbr = new Pars.ko();

            [DebuggerNonUserCode]
            internal ko()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt a = (stmt)parseState.GetInput(1);
                return a;
            }
        }

        [Serializable]
        internal sealed class kp : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.kp dbs = new Pars.kp();

            [DebuggerNonUserCode]
            internal kp()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string cubeName = (string)parseState.GetInput(2);
                string file = (string)parseState.GetInput(3);
                stmt expList5 = (stmt)parseState.GetInput(4);
                // With no property list, the second slot gets a Null node instead of an empty
                // List. Code that reads a CreateDimension node therefore has to handle both the
                // Null and the List case.
                stmt statementList = stmt.NewCreateDimension(expList5, stmt.NewNull(null));
                return statementList;
            }
        }

        [Serializable]
        internal sealed class kq : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.kq dbt = new Pars.kq();

            [DebuggerNonUserCode]
            internal kq()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string cubeName = (string)parseState.GetInput(2);
                string file = (string)parseState.GetInput(3);
                stmt expList5 = (stmt)parseState.GetInput(4);
                FSharpList<stmt> expressionList = (FSharpList<stmt>)parseState.GetInput(6);
                // Input 5 is skipped and the property list is input 6. It is reversed so the
                // properties keep their written order.
                stmt statementList = stmt.NewCreateDimension(expList5, stmt.NewList(ListModule.Reverse<stmt>(expressionList)));
                return statementList;
            }
        }

        [Serializable]
        internal sealed class kr : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.kr dbu = new Pars.kr();

            [DebuggerNonUserCode]
            internal kr()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt expression = (stmt)parseState.GetInput(1);
                // This starts the list that ks extends. Because ks puts new items at the head,
                // this item stays at the tail until the list is reversed.
                FSharpList<stmt> rs2 = FSharpList<stmt>.Cons(expression, FSharpList<stmt>.Empty);
                object obj = rs2;
                return obj;
            }
        }

        [Serializable]
        internal sealed class ks : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.ks dbv = new Pars.ks();

            [DebuggerNonUserCode]
            internal ks()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                FSharpList<stmt> expressionList = (FSharpList<stmt>)parseState.GetInput(1);
                stmt expression = (stmt)parseState.GetInput(3);
                // This builds the list newest-first like the other list rule, but the new item is
                // input 3, not 2. The symbol at position 2 gives nothing to the list. For x, y the
                // list goes [x], then [y; x], and a consumer reverses it to [x; y].
                FSharpList<stmt> rs2 = FSharpList<stmt>.Cons(expression, expressionList);
                object obj = rs2;
                return obj;
            }
        }

        [Serializable]
        internal sealed class kt : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.kt dbw = new Pars.kt();

            [DebuggerNonUserCode]
            internal kt()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string name = (string)parseState.GetInput(1);
                stmt Expression = (stmt)parseState.GetInput(3);
                // The name is input 1 and the value is input 3. Input 2 gives nothing to the node.
                stmt propertyStatement = stmt.NewProperty(name, Expression);
                return propertyStatement;
            }
        }

        [Serializable]
        internal sealed class ku : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.ku dbx = new Pars.ku();

            [DebuggerNonUserCode]
            internal ku()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string cubeName = (string)parseState.GetInput(2);
                string dimName = (string)parseState.GetInput(3);
                // The list built by ki and kj is newest-first, so it is reversed before being
                // wrapped in a List node.
                FSharpList<stmt> expressionList = (FSharpList<stmt>)parseState.GetInput(4);
                // The AttributeElement text tags what kind of object is being dropped. All the
                // drop actions build the same NewDropDimension node and differ only in this tag,
                // the input position of the list, and the flag.
                stmt statementList = stmt.NewDropDimension(stmt.NewAttributeElement("DIMENSION MEMBER"), stmt.NewList(ListModule.Reverse<stmt>(expressionList)), false);
                return statementList;
            }
        }

        [Serializable]
        internal sealed class kv : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.kv dby = new Pars.kv();

            [DebuggerNonUserCode]
            internal kv()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string cubeName = (string)parseState.GetInput(2);
                string dimName = (string)parseState.GetInput(3);
                FSharpList<stmt> expressionList = (FSharpList<stmt>)parseState.GetInput(4);
                string fileName = (string)parseState.GetInput(5);
                // This is the only drop action here that passes true as the last argument. It is
                // also the only one that reads a fifth input. Everything else matches ku.
                stmt statementList = stmt.NewDropDimension(stmt.NewAttributeElement("DIMENSION MEMBER"), stmt.NewList(ListModule.Reverse<stmt>(expressionList)), true);
                return statementList;
            }
        }

        [Serializable]
        internal sealed class kw : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.kw dbz = new Pars.kw();

            [DebuggerNonUserCode]
            internal kw()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string cubeName = (string)parseState.GetInput(2);
                // In this member drop the list is input 3, not 4.
                FSharpList<stmt> exp4List = (FSharpList<stmt>)parseState.GetInput(3);
                stmt statementList = stmt.NewDropDimension(stmt.NewAttributeElement("MEMBER"), stmt.NewList(ListModule.Reverse<stmt>(exp4List)), false);
                return statementList;
            }
        }

        [Serializable]
        internal sealed class kx : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.kx dca = new Pars.kx();

            [DebuggerNonUserCode]
            internal kx()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string cubeName = (string)parseState.GetInput(2);
                string dimName = (string)parseState.GetInput(3);
                FSharpList<stmt> expressionList = (FSharpList<stmt>)parseState.GetInput(4);
                stmt statementList = stmt.NewDropDimension(stmt.NewAttributeElement("SESSION MEMBER"), stmt.NewList(ListModule.Reverse<stmt>(expressionList)), false);
                return statementList;
            }
        }

        [Serializable]
        internal sealed class ky : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.ky dcb = new Pars.ky();

            [DebuggerNonUserCode]
            internal ky()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string cubeName = (string)parseState.GetInput(2);
                string dimName = (string)parseState.GetInput(3);
                FSharpList<stmt> expressionList = (FSharpList<stmt>)parseState.GetInput(4);
                stmt statementList = stmt.NewDropDimension(stmt.NewAttributeElement("CALCULATED MEMBER"), stmt.NewList(ListModule.Reverse<stmt>(expressionList)), false);
                return statementList;
            }
        }

        [Serializable]
        internal sealed class kz : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.kz dcc = new Pars.kz();

            [DebuggerNonUserCode]
            internal kz()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string cubeName = (string)parseState.GetInput(2);
                string dimName = (string)parseState.GetInput(3);
                string fileName = (string)parseState.GetInput(4);
                FSharpList<stmt> expressionList = (FSharpList<stmt>)parseState.GetInput(5);
                // Unlike the other member drops, the list is input 5 here, after three string
                // inputs.
                stmt statementList = stmt.NewDropDimension(stmt.NewAttributeElement("SESSION CALCULATED MEMBER"), stmt.NewList(ListModule.Reverse<stmt>(expressionList)), false);
                return statementList;
            }
        }

        [Serializable]
        internal sealed class la : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.la dcd = new Pars.la();

            [DebuggerNonUserCode]
            internal la()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string cubeName = (string)parseState.GetInput(2);
                FSharpList<stmt> expressionList = (FSharpList<stmt>)parseState.GetInput(3);
                stmt statementList = stmt.NewDropDimension(stmt.NewAttributeElement("SET"), stmt.NewList(ListModule.Reverse<stmt>(expressionList)), false);
                return statementList;
            }
        }

        [Serializable]
        internal sealed class lb : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.lb dce = new Pars.lb();

            [DebuggerNonUserCode]
            internal lb()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                // Here the list is input 4 and nothing is read from positions 1 to 3. In lc the
                // list is input 5. Each position has to match its grammar rule, or the cast throws
                // InvalidCastException.
                FSharpList<stmt> expressionList = (FSharpList<stmt>)parseState.GetInput(4);
                stmt statementList = stmt.NewDropDimension(stmt.NewAttributeElement("CELL CALCULATION"), stmt.NewList(ListModule.Reverse<stmt>(expressionList)), false);
                return statementList;
            }
        }

        [Serializable]
        internal sealed class lc : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.lc dcf = new Pars.lc();

            [DebuggerNonUserCode]
            internal lc()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string cubeName = (string)parseState.GetInput(2);
                // The list is input 5 here, one position later than in lb, which builds the same
                // kind of node with a different tag.
                FSharpList<stmt> expressionList = (FSharpList<stmt>)parseState.GetInput(5);
                stmt statementList = stmt.NewDropDimension(stmt.NewAttributeElement("SESSION CELL CALCULATION"), stmt.NewList(ListModule.Reverse<stmt>(expressionList)), false);
                return statementList;
            }
        }

        [Serializable]
        internal sealed class ld : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.ld dcg = new Pars.ld();

            [DebuggerNonUserCode]
            internal ld()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string cubeName = (string)parseState.GetInput(2);
                FSharpList<stmt> expressionList = (FSharpList<stmt>)parseState.GetInput(3);
                stmt statementList = stmt.NewDropDimension(stmt.NewAttributeElement("ACTION"), stmt.NewList(ListModule.Reverse<stmt>(expressionList)), false);
                return statementList;
            }
        }

        [Serializable]
        internal sealed class le : FSharpFunc<IParseState, object>
        {
            internal static readonly Pars.le dch = new Pars.le();

            [DebuggerNonUserCode]
            internal le()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string cubeName = (string)parseState.GetInput(1);
                string dimName = (string)parseState.GetInput(2);
                string toDo = (string)parseState.GetInput(3);
                stmt exp1 = (stmt)parseState.GetInput(4);
                string toWhere = (string)parseState.GetInput(5);
                stmt exp2 = (stmt)parseState.GetInput(6);
                // Only inputs 4 and 6 go into the node. The third slot is always a Null node and
                // the flag is always false in this action.
                stmt statementList = stmt.NewMoveDimension(exp1, exp2, stmt.NewNull(null), false);
                return statementList;
            }
        }
    }
}
