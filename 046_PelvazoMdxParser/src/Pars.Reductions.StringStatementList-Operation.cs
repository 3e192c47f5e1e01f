/*
 * Reduction actions that turn matched grammar rules into Ast.stmt values. Each nested class
 * overrides Invoke, reads the right-hand-side symbol values from the IParseState by 1-based
 * position with GetInput, casts them, and returns the built node boxed as object. Sequences are
 * built by consing each new item onto the front of an FSharpList, so partial lists are held
 * newest-first. The actions that close a sequence (key lists, WHEN lists and the member-function
 * list) reverse them back into written order. Binary operators all become stmt.NewOperation with a
 * fixed operator string, while IF, CASE and key rules wrap their parts in their own node kinds.
 * Every class has no instance fields and exposes one shared Instance, created once, for callers to
 * reuse.
 */
using System;
using System.Diagnostics;
using FSharp.Text.Lexing;
using FSharp.Text.Parsing;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using stmt = Pelvazo.Mdx.Parser.Ast.stmt;


namespace Pelvazo.Mdx.Parser
{
    public static partial class Pars
    {
        /// <summary>
        /// Closes the member-function list. The result always starts with a MemberFunction2 node
        /// wrapping FunctionDimensions(null), followed by the collected items in written order.
        /// </summary>
        [Serializable]
        internal sealed class ReduceMemberFunctionList : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal ReduceMemberFunctionList()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                // The cast runs even though name is not used in the result, so a non-string value
                // at position 1 throws InvalidCastException here.
                string name = (string)parseState.GetInput(1);
                // Symbol 3 is a newest-first list, so it must be reversed. If items were collected
                // as [c; b; a], the result is [MemberFunction2 ...; a; b; c].
                FSharpList<stmt> items = (FSharpList<stmt>)parseState.GetInput(3);
                return FSharpList<stmt>.Cons(stmt.NewMemberFunction2(stmt.NewFunctionDimensions(null)), ListModule.Reverse(items));
            }

            /// <summary>
            /// One shared object serves every reduction of this rule, because the class has no
            /// per-call state.
            /// </summary>
            internal static readonly ReduceMemberFunctionList Instance = new ReduceMemberFunctionList();
        }
        /// <summary>
        /// Seeds a list from its first element. Symbol 1 becomes a one-item list that the append
        /// actions then grow at the front.
        /// </summary>
        [Serializable]
        internal sealed class ReduceSingleList : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal ReduceSingleList()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                // An InvalidCastException is thrown if the grammar hands something other than a
                // stmt at position 1.
                stmt item = (stmt)parseState.GetInput(1);
                return FSharpList<stmt>.Cons(item, FSharpList<stmt>.Empty);
            }

            internal static readonly ReduceSingleList Instance = new ReduceSingleList();
        }
        /// <summary>
        /// Builds the same one-item list as ReduceSingleList from symbol 1; both exist as separate
        /// instances with identical behaviour.
        /// </summary>
        [Serializable]
        internal sealed class ReduceSingleListAlt : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal ReduceSingleListAlt()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt item = (stmt)parseState.GetInput(1);
                return FSharpList<stmt>.Cons(item, FSharpList<stmt>.Empty);
            }

            internal static readonly ReduceSingleListAlt Instance = new ReduceSingleListAlt();
        }
        /// <summary>
        /// Extends a list across a token between items. Symbol 1 is the list so far, symbol 2 is
        /// skipped, and symbol 3 is the new item.
        /// </summary>
        [Serializable]
        internal sealed class ReduceAppendAfterSeparator : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal ReduceAppendAfterSeparator()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                FSharpList<stmt> tail = (FSharpList<stmt>)parseState.GetInput(1);
                stmt head = (stmt)parseState.GetInput(3);
                // Consing puts the newest item first, so [a] followed by b gives [b; a]. The
                // closing actions such as ReduceKeyList reverse this back.
                return FSharpList<stmt>.Cons(head, tail);
            }

            internal static readonly ReduceAppendAfterSeparator Instance = new ReduceAppendAfterSeparator();
        }
        /// <summary>
        /// Same layout and result as ReduceAppendAfterSeparator: the list at 1, the item at 3, and
        /// the item consed onto the front.
        /// </summary>
        [Serializable]
        internal sealed class ReduceAppendAfterSeparatorAlt : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal ReduceAppendAfterSeparatorAlt()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                FSharpList<stmt> tail = (FSharpList<stmt>)parseState.GetInput(1);
                stmt head = (stmt)parseState.GetInput(3);
                // The list is not copied; Cons shares the existing tail, so this is constant time
                // regardless of list length.
                return FSharpList<stmt>.Cons(head, tail);
            }

            internal static readonly ReduceAppendAfterSeparatorAlt Instance = new ReduceAppendAfterSeparatorAlt();
        }
        /// <summary>
        /// Forwards symbol 1 unchanged. The cast to stmt makes a mismatched symbol type fail here
        /// with InvalidCastException rather than further up the parse.
        /// </summary>
        [Serializable]
        internal sealed class ReducePassThrough : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal ReducePassThrough()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                return (stmt)parseState.GetInput(1);
            }

            internal static readonly ReducePassThrough Instance = new ReducePassThrough();
        }
        /// <summary>
        /// Closes a key sequence into a single KeyList node, turning the newest-first list into
        /// written order.
        /// </summary>
        [Serializable]
        internal sealed class ReduceKeyList : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal ReduceKeyList()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                FSharpList<stmt> items = (FSharpList<stmt>)parseState.GetInput(1);
                // For keys written k1, k2, k3 the accumulated list is [k3; k2; k1], and this
                // yields KeyList [k1; k2; k3].
                return stmt.NewKeyList(ListModule.Reverse(items));
            }

            internal static readonly ReduceKeyList Instance = new ReduceKeyList();
        }
        /// <summary>
        /// Returns a one-item list holding symbol 1, not a Key node. This is the seed that the
        /// append actions grow.
        /// </summary>
        [Serializable]
        internal sealed class ReduceSingleKey : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal ReduceSingleKey()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt item = (stmt)parseState.GetInput(1);
                return FSharpList<stmt>.Cons(item, FSharpList<stmt>.Empty);
            }

            internal static readonly ReduceSingleKey Instance = new ReduceSingleKey();
        }
        /// <summary>
        /// Appends with no token between the list and the new item. The item is symbol 2, whereas
        /// the separator variants read symbol 3.
        /// </summary>
        [Serializable]
        internal sealed class ReduceAppendAdjacent : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal ReduceAppendAdjacent()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                FSharpList<stmt> tail = (FSharpList<stmt>)parseState.GetInput(1);
                stmt head = (stmt)parseState.GetInput(2);
                // Newest first, as with every append action here, so the closing action has to
                // reverse the result.
                return FSharpList<stmt>.Cons(head, tail);
            }

            internal static readonly ReduceAppendAdjacent Instance = new ReduceAppendAdjacent();
        }
        /// <summary>
        /// Wraps symbol 2 in a Key node. Symbol 1 is never read, so whatever occupies it has no
        /// effect on the result.
        /// </summary>
        [Serializable]
        internal sealed class ReduceKey : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal ReduceKey()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt key = (stmt)parseState.GetInput(2);
                return stmt.NewKey(key);
            }

            internal static readonly ReduceKey Instance = new ReduceKey();
        }
        /// <summary>
        /// Seeds a newest-first list of the kind that ReduceCaseSearch and ReduceCaseSimple reverse
        /// into a WhenStmtList.
        /// </summary>
        [Serializable]
        internal sealed class ReduceSingleWhen : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal ReduceSingleWhen()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt item = (stmt)parseState.GetInput(1);
                return FSharpList<stmt>.Cons(item, FSharpList<stmt>.Empty);
            }

            internal static readonly ReduceSingleWhen Instance = new ReduceSingleWhen();
        }
        /// <summary>
        /// Adds one more WHEN item from symbol 3 onto the front of the list at symbol 1. Three
        /// clauses w1, w2 and w3 accumulate as [w3; w2; w1].
        /// </summary>
        [Serializable]
        internal sealed class ReduceAppendWhen : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal ReduceAppendWhen()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                FSharpList<stmt> tail = (FSharpList<stmt>)parseState.GetInput(1);
                stmt head = (stmt)parseState.GetInput(3);
                return FSharpList<stmt>.Cons(head, tail);
            }

            internal static readonly ReduceAppendWhen Instance = new ReduceAppendWhen();
        }
        /// <summary>
        /// Builds an If node from the condition at position 2 and the body at position 4.
        /// </summary>
        [Serializable]
        internal sealed class ReduceIf : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal ReduceIf()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                // The keyword strings at positions 1, 3 and 5 are cast, so a non-string value
                // there throws, but none of them reaches the node.
                string ifKeyword = (string)parseState.GetInput(1);
                stmt condition = (stmt)parseState.GetInput(2);
                string thenKeyword = (string)parseState.GetInput(3);
                stmt body = (stmt)parseState.GetInput(4);
                string endKeyword = (string)parseState.GetInput(5);
                return stmt.NewIf(condition, body);
            }

            internal static readonly ReduceIf Instance = new ReduceIf();
        }
        /// <summary>
        /// CASE form without a subject. The WHEN list is at position 2 and the ELSE value is at
        /// position 4, with keyword strings around them.
        /// </summary>
        [Serializable]
        internal sealed class ReduceCaseSearch : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal ReduceCaseSearch()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string caseKeyword = (string)parseState.GetInput(1);
                FSharpList<stmt> whens = (FSharpList<stmt>)parseState.GetInput(2);
                string elseKeyword = (string)parseState.GetInput(3);
                stmt elseValue = (stmt)parseState.GetInput(4);
                string endKeyword = (string)parseState.GetInput(5);
                // Reversing restores the written order of the WHEN clauses. The value at position
                // 4 is always wrapped in ElseStmt, because this action always expects one there.
                return stmt.NewCaseSearchStmt(stmt.NewWhenStmtList(ListModule.Reverse(whens)), stmt.NewElseStmt(elseValue));
            }

            internal static readonly ReduceCaseSearch Instance = new ReduceCaseSearch();
        }
        /// <summary>
        /// CASE form with a subject. The subject at position 2 shifts everything after it by one
        /// compared with ReduceCaseSearch: the WHEN list is at 3 and ELSE is at 5.
        /// </summary>
        [Serializable]
        internal sealed class ReduceCaseSimple : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal ReduceCaseSimple()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string caseKeyword = (string)parseState.GetInput(1);
                stmt subject = (stmt)parseState.GetInput(2);
                FSharpList<stmt> whens = (FSharpList<stmt>)parseState.GetInput(3);
                string elseKeyword = (string)parseState.GetInput(4);
                stmt elseValue = (stmt)parseState.GetInput(5);
                string endKeyword = (string)parseState.GetInput(6);
                // The subject is passed through as is, and the WHEN list is reversed into written
                // order just as in the searched form.
                return stmt.NewCaseSimpleStmt(subject, stmt.NewWhenStmtList(ListModule.Reverse(whens)), stmt.NewElseStmt(elseValue));
            }

            internal static readonly ReduceCaseSimple Instance = new ReduceCaseSimple();
        }
        /// <summary>
        /// All binary operator actions below share one shape. The left operand is at 1, the
        /// operator token at 2 is not read, the right operand is at 3, and a fixed operator string
        /// goes into an Operation node.
        /// </summary>
        [Serializable]
        internal sealed class ReduceEquals : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal ReduceEquals()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt left = (stmt)parseState.GetInput(1);
                stmt right = (stmt)parseState.GetInput(3);
                // For example, a = b yields Operation("=", a, b). The operand order is kept, which
                // matters for the non-symmetric operators further down.
                return stmt.NewOperation("=", left, right);
            }

            internal static readonly ReduceEquals Instance = new ReduceEquals();
        }
        /// <summary>
        /// Inequality written as &lt;&gt; becomes Operation("&lt;&gt;", left, right).
        /// </summary>
        [Serializable]
        internal sealed class ReduceNotEquals : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal ReduceNotEquals()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt left = (stmt)parseState.GetInput(1);
                stmt right = (stmt)parseState.GetInput(3);
                return stmt.NewOperation("<>", left, right);
            }

            internal static readonly ReduceNotEquals Instance = new ReduceNotEquals();
        }
        /// <summary>
        /// Greater-or-equal comparison; the operand order is preserved, so a &gt;= b stays
        /// Operation("&gt;=", a, b).
        /// </summary>
        [Serializable]
        internal sealed class ReduceGreaterOrEqual : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal ReduceGreaterOrEqual()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt left = (stmt)parseState.GetInput(1);
                stmt right = (stmt)parseState.GetInput(3);
                return stmt.NewOperation(">=", left, right);
            }

            internal static readonly ReduceGreaterOrEqual Instance = new ReduceGreaterOrEqual();
        }
        /// <summary>
        /// Forwards symbol 1 as is, identical in effect to ReducePassThrough, with the same cast
        /// check on position 1.
        /// </summary>
        [Serializable]
        internal sealed class ReduceIdentity : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal ReduceIdentity()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                return (stmt)parseState.GetInput(1);
            }

            internal static readonly ReduceIdentity Instance = new ReduceIdentity();
        }
        /// <summary>
        /// Less-or-equal comparison, built from positions 1 and 3 with the fixed string "&lt;=".
        /// </summary>
        [Serializable]
        internal sealed class ReduceLessOrEqual : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal ReduceLessOrEqual()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt left = (stmt)parseState.GetInput(1);
                stmt right = (stmt)parseState.GetInput(3);
                return stmt.NewOperation("<=", left, right);
            }

            internal static readonly ReduceLessOrEqual Instance = new ReduceLessOrEqual();
        }
        /// <summary>
        /// Strict greater-than, built from positions 1 and 3.
        /// </summary>
        [Serializable]
        internal sealed class ReduceGreater : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal ReduceGreater()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt left = (stmt)parseState.GetInput(1);
                stmt right = (stmt)parseState.GetInput(3);
                return stmt.NewOperation(">", left, right);
            }

            internal static readonly ReduceGreater Instance = new ReduceGreater();
        }
        /// <summary>
        /// Strict less-than, built from positions 1 and 3.
        /// </summary>
        [Serializable]
        internal sealed class ReduceLess : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal ReduceLess()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt left = (stmt)parseState.GetInput(1);
                stmt right = (stmt)parseState.GetInput(3);
                return stmt.NewOperation("<", left, right);
            }

            internal static readonly ReduceLess Instance = new ReduceLess();
        }
        /// <summary>
        /// Logical OR. Precedence against AND and XOR is decided by the grammar before this runs;
        /// this action only joins the two finished operands.
        /// </summary>
        [Serializable]
        internal sealed class ReduceOr : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal ReduceOr()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt left = (stmt)parseState.GetInput(1);
                stmt right = (stmt)parseState.GetInput(3);
                return stmt.NewOperation("OR", left, right);
            }

            internal static readonly ReduceOr Instance = new ReduceOr();
        }
        /// <summary>
        /// Logical XOR, built with the fixed string "XOR" from positions 1 and 3.
        /// </summary>
        [Serializable]
        internal sealed class ReduceXor : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal ReduceXor()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt left = (stmt)parseState.GetInput(1);
                stmt right = (stmt)parseState.GetInput(3);
                return stmt.NewOperation("XOR", left, right);
            }

            internal static readonly ReduceXor Instance = new ReduceXor();
        }
        /// <summary>
        /// Logical AND, built with the fixed string "AND" from positions 1 and 3.
        /// </summary>
        [Serializable]
        internal sealed class ReduceAnd : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal ReduceAnd()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt left = (stmt)parseState.GetInput(1);
                stmt right = (stmt)parseState.GetInput(3);
                return stmt.NewOperation("AND", left, right);
            }

            internal static readonly ReduceAnd Instance = new ReduceAnd();
        }
        /// <summary>
        /// Two-operand NOT built from positions 1 and 3. ReduceUnaryNot produces the one-operand
        /// form with the same "NOT" string.
        /// </summary>
        [Serializable]
        internal sealed class ReduceNot : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal ReduceNot()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt left = (stmt)parseState.GetInput(1);
                stmt right = (stmt)parseState.GetInput(3);
                return stmt.NewOperation("NOT", left, right);
            }

            internal static readonly ReduceNot Instance = new ReduceNot();
        }
        /// <summary>
        /// IS operator, kept as a binary Operation with the left operand at 1 and the right operand
        /// at 3.
        /// </summary>
        [Serializable]
        internal sealed class ReduceIs : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal ReduceIs()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt left = (stmt)parseState.GetInput(1);
                stmt right = (stmt)parseState.GetInput(3);
                return stmt.NewOperation("IS", left, right);
            }

            internal static readonly ReduceIs Instance = new ReduceIs();
        }
        /// <summary>
        /// Prefix NOT, where the operand is at position 2 after the keyword.
        /// </summary>
        [Serializable]
        internal sealed class ReduceUnaryNot : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal ReduceUnaryNot()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt operand = (stmt)parseState.GetInput(2);
                // The left slot holds a Null node, which is what separates this from the
                // two-operand NOT built by ReduceNot.
                return stmt.NewOperation("NOT", stmt.NewNull(null), operand);
            }

            internal static readonly ReduceUnaryNot Instance = new ReduceUnaryNot();
        }
        /// <summary>
        /// Range operator. For example, a:b becomes Operation(":", a, b), with the start and end
        /// kept in written order.
        /// </summary>
        [Serializable]
        internal sealed class ReduceRange : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal ReduceRange()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt left = (stmt)parseState.GetInput(1);
                stmt right = (stmt)parseState.GetInput(3);
                return stmt.NewOperation(":", left, right);
            }

            internal static readonly ReduceRange Instance = new ReduceRange();
        }
        /// <summary>
        /// Addition, built from positions 1 and 3.
        /// </summary>
        [Serializable]
        internal sealed class ReducePlus : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal ReducePlus()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt left = (stmt)parseState.GetInput(1);
                stmt right = (stmt)parseState.GetInput(3);
                return stmt.NewOperation("+", left, right);
            }

            internal static readonly ReducePlus Instance = new ReducePlus();
        }
        /// <summary>
        /// Binary subtraction. A minus sign that leads a numeric literal is handled by
        /// ReduceNegativeNumber instead.
        /// </summary>
        [Serializable]
        internal sealed class ReduceMinus : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal ReduceMinus()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt left = (stmt)parseState.GetInput(1);
                stmt right = (stmt)parseState.GetInput(3);
                return stmt.NewOperation("-", left, right);
            }

            internal static readonly ReduceMinus Instance = new ReduceMinus();
        }
        /// <summary>
        /// Folds a leading minus into the literal text rather than building an Operation node.
        /// </summary>
        [Serializable]
        internal sealed class ReduceNegativeNumber : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal ReduceNegativeNumber()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                string number = (string)parseState.GetInput(2);
                // The sign is joined as text, so symbol 2 = "12" gives Number("-12"); the string
                // is not parsed into a number here.
                return stmt.NewNumber("-" + number);
            }

            internal static readonly ReduceNegativeNumber Instance = new ReduceNegativeNumber();
        }
        /// <summary>
        /// Multiplication, with operands at positions 1 and 3.
        /// </summary>
        [Serializable]
        internal sealed class ReduceTimes : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal ReduceTimes()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt left = (stmt)parseState.GetInput(1);
                string operatorToken = (string)parseState.GetInput(2);
                stmt right = (stmt)parseState.GetInput(3);
                // The operator token read from position 2 does not affect the result; the node
                // always carries "*".
                return stmt.NewOperation("*", left, right);
            }

            internal static readonly ReduceTimes Instance = new ReduceTimes();
        }
        /// <summary>
        /// Division, built from positions 1 and 3 as Operation("/", left, right), so the dividend
        /// stays on the left.
        /// </summary>
        [Serializable]
        internal sealed class ReduceDivide : FSharpFunc<IParseState, object>
        {
            [DebuggerNonUserCode]
            internal ReduceDivide()
            {
            }

            public override object Invoke(IParseState parseState)
            {
                stmt left = (stmt)parseState.GetInput(1);
                stmt right = (stmt)parseState.GetInput(3);
                return stmt.NewOperation("/", left, right);
            }

            internal static readonly ReduceDivide Instance = new ReduceDivide();
        }
    }
}
