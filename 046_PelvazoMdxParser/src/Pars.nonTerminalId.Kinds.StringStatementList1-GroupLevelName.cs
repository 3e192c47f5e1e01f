/*
 * Exposes the nonTerminalId union cases numbered 142 through 171 as static accessors and case
 * tests for the parser's grammar symbols. Each static property returns a stored instance for one
 * symbol, and the CompilationMapping attribute on its getter records the union case index so that
 * FSharp.Core reflection can map the property back to that case. Each Is property tests for a case
 * by comparing the integer Tag with that same index, so a case is recognised by number rather than
 * by reference. The members share no mutable state and need no call order; the one rule is that
 * each getter's case index and its matching Tag comparison stay equal.
 */
using System;
using Microsoft.FSharp.Core;

namespace Pelvazo.Mdx.Parser
{
    public static partial class Pars
    {
        public sealed partial class nonTerminalId : IEquatable<nonTerminalId>, System.Collections.IStructuralEquatable, IComparable<nonTerminalId>, IComparable, System.Collections.IStructuralComparable
        {
            /// <summary>
            /// DebuggerBrowsable Never keeps this property out of debugger variable windows, and
            /// DebuggerNonUserCode lets the debugger step past it under Just My Code. Every
            /// accessor below carries the same pair, so stepping through parser code does not stop
            /// in these one-line getters.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            [System.Diagnostics.DebuggerNonUserCode]
            public bool IsNONTERM_StringStatementList
            {
                // Reads only Tag and nothing else, so the test is a single integer comparison. It
                // gives the right answer for any nonTerminalId instance, whether or not the value
                // came from one of the static accessors.
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    // Case index 142 is one below the 143 used for StringStatementList1. If either
                    // number is changed without the other, one value could pass two tests at once,
                    // or a case could pass none.
                    return this.Tag == 142;
                }
            }

            /// <summary>
            /// The order of the two debugger attributes varies from member to member in this class.
            /// C# attaches attributes without regard to their order, so the variation has no
            /// effect.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            [System.Diagnostics.DebuggerNonUserCode]
            public static nonTerminalId NONTERM_StringStatementList1
            {
                // UnionCase with 143 marks this getter as the accessor for union case 143.
                // Reflection over the union relies on this number, so it must equal the constant
                // tested in IsNONTERM_StringStatementList1.
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 143)]
                get
                {
                    // The getter returns the static field's current value and allocates nothing.
                    // Two reads therefore give the same reference as long as the field is not
                    // reassigned.
                    return _unique_NONTERM_StringStatementList1;
                }
            }

            /// <summary>
            /// Part of the Is family: one bool property per case, each true for exactly one Tag
            /// value.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            [System.Diagnostics.DebuggerNonUserCode]
            public bool IsNONTERM_StringStatementList1
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    // For a value whose Tag is 143 this reads true, while
                    // IsNONTERM_StringStatementList on the same value compares 143 with 142 and
                    // reads false.
                    return this.Tag == 143;
                }
            }

            /// <summary>
            /// StringStatement follows StringStatementList1. The indices in this class rise by
            /// exactly one per case, from 142 up to 171 at GroupLevelName.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static nonTerminalId NONTERM_StringStatement
            {
                // Case 144 must match the comparison inside IsNONTERM_StringStatement.
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 144)]
                get
                {
                    // The same shared value is handed back on every read, so callers should not
                    // expect a fresh object per parse.
                    return _unique_NONTERM_StringStatement;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsNONTERM_StringStatement
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    // The test is plain equality, not a range, so a value with Tag 143 or 145
                    // reads false here even though those cases sit next to it.
                    return this.Tag == 144;
                }
            }

            /// <summary>
            /// KeyList at 145 and KeyItem at 146 are adjacent cases. Their tests tell them apart
            /// only by that difference of one in Tag.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            [System.Diagnostics.DebuggerNonUserCode]
            public static nonTerminalId NONTERM_KeyList
            {
                // Index 145 ties this accessor to the union case that IsNONTERM_KeyList checks.
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 145)]
                get
                {
                    return _unique_NONTERM_KeyList;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsNONTERM_KeyList
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    // True only when Tag equals 145; any other case index in 142..171 fails the
                    // comparison.
                    return this.Tag == 145;
                }
            }

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            [System.Diagnostics.DebuggerNonUserCode]
            public static nonTerminalId NONTERM_KeyItem
            {
                // Case 146 for KeyItem; renumbering it would also require changing the constant in
                // IsNONTERM_KeyItem.
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 146)]
                get
                {
                    return _unique_NONTERM_KeyItem;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsNONTERM_KeyItem
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    // For a Tag of 146 this is true, and IsNONTERM_KeyList, comparing with 145, is
                    // false. Because every Is property here compares Tag with a different
                    // constant, at most one of them is true for any one value.
                    return this.Tag == 146;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static nonTerminalId NONTERM_StringExpressionList
            {
                // StringExpressionList is case 147, directly after the two Key cases.
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 147)]
                get
                {
                    return _unique_NONTERM_StringExpressionList;
                }
            }

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            [System.Diagnostics.DebuggerNonUserCode]
            public bool IsNONTERM_StringExpressionList
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    // Checks for 147 only. Getting true here rules out every other case shown in
                    // this class.
                    return this.Tag == 147;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static nonTerminalId NONTERM_IfStatement
            {
                // Case 148 for IfStatement; the attribute's number and the test below must agree.
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 148)]
                get
                {
                    return _unique_NONTERM_IfStatement;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsNONTERM_IfStatement
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    // For a value with Tag 148 this reads true. CaseStatement's test compares with
                    // 149 and reads false for that value.
                    return this.Tag == 148;
                }
            }

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            [System.Diagnostics.DebuggerNonUserCode]
            public static nonTerminalId NONTERM_CaseStatement
            {
                // CaseStatement is union case 149.
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 149)]
                get
                {
                    return _unique_NONTERM_CaseStatement;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsNONTERM_CaseStatement
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    // Equality with 149. Because Tag alone decides the result, two distinct
                    // objects with Tag 149 both pass.
                    return this.Tag == 149;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static nonTerminalId NONTERM_AssignmentExpressionNew
            {
                // AssignmentExpressionNew is case 150.
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 150)]
                get
                {
                    return _unique_NONTERM_AssignmentExpressionNew;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsNONTERM_AssignmentExpressionNew
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    // True exactly for Tag 150, so values from either neighbouring accessor, 149
                    // or 151, fail.
                    return this.Tag == 150;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static nonTerminalId NONTERM_BooleanExpression
            {
                // BooleanExpression is case 151. Its accessor and test are linked only by this
                // shared index.
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 151)]
                get
                {
                    return _unique_NONTERM_BooleanExpression;
                }
            }

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            [System.Diagnostics.DebuggerNonUserCode]
            public bool IsNONTERM_BooleanExpression
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    // One integer comparison against 151, with no null handling of its own. It is
                    // an instance property, so it is reached only through a non-null receiver.
                    return this.Tag == 151;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static nonTerminalId NONTERM_Operation
            {
                // Operation is case 152.
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 152)]
                get
                {
                    return _unique_NONTERM_Operation;
                }
            }

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            [System.Diagnostics.DebuggerNonUserCode]
            public bool IsNONTERM_Operation
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    // True only when Tag is 152.
                    return this.Tag == 152;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static nonTerminalId NONTERM_ScalarExpression
            {
                // ScalarExpression is case 153, immediately before the four When cases.
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 153)]
                get
                {
                    return _unique_NONTERM_ScalarExpression;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsNONTERM_ScalarExpression
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    // Compares Tag with 153. A value whose Tag is 154 is WhenBoolStmt and reads
                    // false here.
                    return this.Tag == 153;
                }
            }

            /// <summary>
            /// The four When cases take indices 154 to 157 in this order: WhenBoolStmt,
            /// WhenExprStmt, WhenBoolList, WhenExprList.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static nonTerminalId NONTERM_WhenBoolStmt
            {
                // Case 154, the first of the When group.
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 154)]
                get
                {
                    return _unique_NONTERM_WhenBoolStmt;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsNONTERM_WhenBoolStmt
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    // True for Tag 154 only. WhenExprStmt's test, comparing with 155, is false for
                    // the same value.
                    return this.Tag == 154;
                }
            }

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            [System.Diagnostics.DebuggerNonUserCode]
            public static nonTerminalId NONTERM_WhenExprStmt
            {
                // Case 155 for WhenExprStmt.
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 155)]
                get
                {
                    return _unique_NONTERM_WhenExprStmt;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsNONTERM_WhenExprStmt
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    // Equality with 155. Bool and Expr variants are told apart purely by this
                    // index.
                    return this.Tag == 155;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static nonTerminalId NONTERM_WhenBoolList
            {
                // WhenBoolList is case 156, the list form that follows the two statement forms.
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 156)]
                get
                {
                    return _unique_NONTERM_WhenBoolList;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsNONTERM_WhenBoolList
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    // True only when Tag is 156.
                    return this.Tag == 156;
                }
            }

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            [System.Diagnostics.DebuggerNonUserCode]
            public static nonTerminalId NONTERM_WhenExprList
            {
                // Case 157, the last of the When group.
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 157)]
                get
                {
                    return _unique_NONTERM_WhenExprList;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsNONTERM_WhenExprList
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    // Compares Tag with 157. Any value with 154, 155 or 156 reads false here
                    // despite belonging to the same group.
                    return this.Tag == 157;
                }
            }

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            [System.Diagnostics.DebuggerNonUserCode]
            public static nonTerminalId NONTERM_CubeExpression
            {
                // CubeExpression, case 158, begins a run of name and location cases that continues
                // to the end of this class.
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 158)]
                get
                {
                    return _unique_NONTERM_CubeExpression;
                }
            }

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            [System.Diagnostics.DebuggerNonUserCode]
            public bool IsNONTERM_CubeExpression
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    // True exactly when Tag equals 158.
                    return this.Tag == 158;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static nonTerminalId NONTERM_CubeName
            {
                // CubeName is case 159.
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 159)]
                get
                {
                    return _unique_NONTERM_CubeName;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsNONTERM_CubeName
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    // For Tag 159 this reads true. A value with Tag 166 is SourceCubeName and
                    // reads false, because the test compares numbers, not similar names.
                    return this.Tag == 159;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static nonTerminalId NONTERM_ActionName
            {
                // ActionName is case 160.
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 160)]
                get
                {
                    return _unique_NONTERM_ActionName;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsNONTERM_ActionName
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    // Equality with 160 only.
                    return this.Tag == 160;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static nonTerminalId NONTERM_CalculationName
            {
                // CalculationName is case 161.
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 161)]
                get
                {
                    return _unique_NONTERM_CalculationName;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsNONTERM_CalculationName
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    // True only for Tag 161.
                    return this.Tag == 161;
                }
            }

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            [System.Diagnostics.DebuggerNonUserCode]
            public static nonTerminalId NONTERM_ParentName
            {
                // ParentName is case 162.
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 162)]
                get
                {
                    return _unique_NONTERM_ParentName;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsNONTERM_ParentName
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    // Compares Tag with 162; the neighbouring cases 161 and 163 both fail.
                    return this.Tag == 162;
                }
            }

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            [System.Diagnostics.DebuggerNonUserCode]
            public static nonTerminalId NONTERM_CubeLocation
            {
                // CubeLocation is case 163. The two Location cases that follow, LocationPrimitive
                // and LocationSeries, are 164 and 165.
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 163)]
                get
                {
                    return _unique_NONTERM_CubeLocation;
                }
            }

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            [System.Diagnostics.DebuggerNonUserCode]
            public bool IsNONTERM_CubeLocation
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    // True only when Tag equals 163. LocationPrimitive and LocationSeries each
                    // need their own test.
                    return this.Tag == 163;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static nonTerminalId NONTERM_LocationPrimitive
            {
                // Case 164 for LocationPrimitive.
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 164)]
                get
                {
                    return _unique_NONTERM_LocationPrimitive;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsNONTERM_LocationPrimitive
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    // Equality with 164.
                    return this.Tag == 164;
                }
            }

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            [System.Diagnostics.DebuggerNonUserCode]
            public static nonTerminalId NONTERM_LocationSeries
            {
                // LocationSeries is case 165.
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 165)]
                get
                {
                    return _unique_NONTERM_LocationSeries;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsNONTERM_LocationSeries
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    // True only for Tag 165. Code that must accept any Location case has to
                    // combine the tests for 163, 164 and 165.
                    return this.Tag == 165;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static nonTerminalId NONTERM_SourceCubeName
            {
                // SourceCubeName is case 166.
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 166)]
                get
                {
                    return _unique_NONTERM_SourceCubeName;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsNONTERM_SourceCubeName
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    // Compares Tag with 166; a value that passes CubeName's 159 test fails here.
                    return this.Tag == 166;
                }
            }

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            [System.Diagnostics.DebuggerNonUserCode]
            public static nonTerminalId NONTERM_MeasureName
            {
                // MeasureName is case 167.
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 167)]
                get
                {
                    return _unique_NONTERM_MeasureName;
                }
            }

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            [System.Diagnostics.DebuggerNonUserCode]
            public bool IsNONTERM_MeasureName
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    // True exactly for Tag 167.
                    return this.Tag == 167;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static nonTerminalId NONTERM_ColumnName
            {
                // ColumnName is case 168.
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 168)]
                get
                {
                    return _unique_NONTERM_ColumnName;
                }
            }

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            [System.Diagnostics.DebuggerNonUserCode]
            public bool IsNONTERM_ColumnName
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    // Equality with 168 only.
                    return this.Tag == 168;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static nonTerminalId NONTERM_MemberName
            {
                // MemberName is case 169.
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 169)]
                get
                {
                    return _unique_NONTERM_MemberName;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsNONTERM_MemberName
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    // True only when Tag is 169. LevelName at 170 reads false here.
                    return this.Tag == 169;
                }
            }

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            [System.Diagnostics.DebuggerNonUserCode]
            public static nonTerminalId NONTERM_LevelName
            {
                // LevelName is case 170, one below GroupLevelName.
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 170)]
                get
                {
                    return _unique_NONTERM_LevelName;
                }
            }

            [System.Diagnostics.DebuggerNonUserCode]
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsNONTERM_LevelName
            {
                [System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    // Compares Tag with 170, so a value with Tag 171 fails this test even though
                    // its case name contains LevelName.
                    return this.Tag == 170;
                }
            }

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            [System.Diagnostics.DebuggerNonUserCode]
            public static nonTerminalId NONTERM_GroupLevelName
            {
                // Case 171 is the highest index in this class. The attribute ties this accessor to
                // that case for reflection over the union.
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 171)]
                get
                {
                    // Hands back the stored GroupLevelName value without allocating, just as every
                    // other accessor here does.
                    return _unique_NONTERM_GroupLevelName;
                }
            }
        }
    }
}
