/*
 * Defines one contiguous block of cases of the parser's nonTerminalId union, numbered 113 to 142,
 * covering select-clause pieces, property lists, strings, numbers, expressions, sets, tuples and
 * members. Each case has a static property that returns the instance held in that case's static
 * field, with a CompilationMapping attribute giving its case number. Most cases also have an Is
 * property that compares the receiving instance's Tag with that same number. Callers fetch a case
 * through the static getter and classify an arbitrary instance through the Is properties. The
 * number in each attribute and the number in the matching Tag test must stay equal.
 */
namespace Pelvazo.Mdx.Parser
{
    using System;
    using System.Collections;
    using System.Diagnostics;
    using Microsoft.FSharp.Core;
    
    
    public static partial class Pars
    {
        
        public sealed partial class nonTerminalId : IEquatable<nonTerminalId>, IStructuralEquatable, IComparable<nonTerminalId>, IComparable, IStructuralComparable
        {
            /// <summary>
            /// Every member in this block is marked DebuggerBrowsable Never, so it is hidden from
            /// debugger variable windows, and DebuggerNonUserCode, so the debugger steps over it
            /// rather than into it.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public bool IsNONTERM_NonEmptyClause
            {
                [DebuggerNonUserCode()]
                get
                {
                    // A plain integer comparison, so the answer depends only on Tag and not on
                    // object identity: any instance whose Tag is 113 answers true, whichever
                    // reference it is.
                    return (this.Tag == 113);
                }
            }
            
            /// <summary>
            /// Static accessor for case 114; it takes no arguments and reads no per-instance state,
            /// so it can be called before any nonTerminalId has been examined.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public static Pars.nonTerminalId NONTERM_SelectQueryAxisClause
            {
                // The UnionCase flag with 114 ties this getter to case number 114 of the union.
                // IsNONTERM_SelectQueryAxisClause tests Tag against the same 114, so renumbering
                // one without the other would make the getter and the test disagree.
                [CompilationMapping(SourceConstructFlags.UnionCase, 114)]
                get
                {
                    // Reads the static field instead of constructing an object, so repeated calls
                    // return the same reference for as long as that field is not reassigned.
                    return Pars.nonTerminalId._unique_NONTERM_SelectQueryAxisClause;
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public bool IsNONTERM_SelectQueryAxisClause
            {
                [DebuggerNonUserCode()]
                get
                {
                    // Worked case: an instance with Tag 114 answers true here and false for
                    // IsNONTERM_NonEmptyClause (113) and IsNONTERM_AxisSelection (115). The tags
                    // differ, so at most one Is property in this block is true for a given
                    // instance.
                    return (this.Tag == 114);
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public static Pars.nonTerminalId NONTERM_AxisSelection
            {
                // Case 115 follows directly after 114. Each case in this block is one greater than
                // the case before it, so a case's number is its position in the sequence.
                [CompilationMapping(SourceConstructFlags.UnionCase, 115)]
                get
                {
                    // Like the other getters here, this returns the shared value from the static
                    // field, so comparing results by reference only works if that field is never
                    // replaced.
                    return Pars.nonTerminalId._unique_NONTERM_AxisSelection;
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public bool IsNONTERM_AxisSelection
            {
                [DebuggerNonUserCode()]
                get
                {
                    // True only when Tag is exactly 115. An instance obtained from
                    // NONTERM_SelectQueryAxisClause or NONTERM_SelectSubcubeClause fails this test
                    // if its Tag is 114 or 116.
                    return (this.Tag == 115);
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public static Pars.nonTerminalId NONTERM_SelectSubcubeClause
            {
                // Number 116 in the attribute must keep matching the literal 116 in
                // IsNONTERM_SelectSubcubeClause below.
                [CompilationMapping(SourceConstructFlags.UnionCase, 116)]
                get
                {
                    return Pars.nonTerminalId._unique_NONTERM_SelectSubcubeClause;
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public bool IsNONTERM_SelectSubcubeClause
            {
                [DebuggerNonUserCode()]
                get
                {
                    // Worked case: Tag 116 gives true here. Tags 115 and 117 give false, even
                    // though those cases sit next to this one in the numbering.
                    return (this.Tag == 116);
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public static Pars.nonTerminalId NONTERM_SelectSlicerAxisClause
            {
                // Case 117. The getter has no side effects, so calling it again returns the same
                // value without changing any state.
                [CompilationMapping(SourceConstructFlags.UnionCase, 117)]
                get
                {
                    return Pars.nonTerminalId._unique_NONTERM_SelectSlicerAxisClause;
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public bool IsNONTERM_SelectSlicerAxisClause
            {
                [DebuggerNonUserCode()]
                get
                {
                    // Compares with 117 only. No range check is involved, so a Tag outside 113 to
                    // 142 makes every Is property in this block false.
                    return (this.Tag == 117);
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public static Pars.nonTerminalId NONTERM_SelectCellPropertyListClause
            {
                // Case 118 opens the property-list cases. The cell and dimension variants use
                // separate numbers, 118 and 119, so the two can be told apart by Tag alone.
                [CompilationMapping(SourceConstructFlags.UnionCase, 118)]
                get
                {
                    return Pars.nonTerminalId._unique_NONTERM_SelectCellPropertyListClause;
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public bool IsNONTERM_SelectCellPropertyListClause
            {
                [DebuggerNonUserCode()]
                get
                {
                    // Worked case: Tag 118 gives true here and false from
                    // IsNONTERM_SelectDimensionPropertyListClause, which tests 119.
                    return (this.Tag == 118);
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public static Pars.nonTerminalId NONTERM_SelectDimensionPropertyListClause
            {
                // Number 119 must stay the same as the literal in
                // IsNONTERM_SelectDimensionPropertyListClause. Both places hold the number
                // independently, with no shared constant.
                [CompilationMapping(SourceConstructFlags.UnionCase, 119)]
                get
                {
                    return Pars.nonTerminalId._unique_NONTERM_SelectDimensionPropertyListClause;
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public bool IsNONTERM_SelectDimensionPropertyListClause
            {
                [DebuggerNonUserCode()]
                get
                {
                    // Tag 119 only. The test reads the instance it is called on, so calling it
                    // through a null reference throws rather than returning false.
                    return (this.Tag == 119);
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public static Pars.nonTerminalId NONTERM_CellPropertyList
            {
                // Cases 120 and 121 form a list and list-item pair. Each has its own number, so a
                // list instance never passes the item test.
                [CompilationMapping(SourceConstructFlags.UnionCase, 120)]
                get
                {
                    return Pars.nonTerminalId._unique_NONTERM_CellPropertyList;
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public bool IsNONTERM_CellPropertyList
            {
                [DebuggerNonUserCode()]
                get
                {
                    // Worked case: Tag 120 gives true here. Tag 121, the item case, gives false,
                    // because the test is an equality check and not a prefix or range check.
                    return (this.Tag == 120);
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public static Pars.nonTerminalId NONTERM_CellPropertyListItem
            {
                [CompilationMapping(SourceConstructFlags.UnionCase, 121)]
                get
                {
                    return Pars.nonTerminalId._unique_NONTERM_CellPropertyListItem;
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public bool IsNONTERM_CellPropertyListItem
            {
                [DebuggerNonUserCode()]
                get
                {
                    // Tag 121 only. Items from the cell and dimension lists stay separate because
                    // the dimension item uses 123.
                    return (this.Tag == 121);
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public static Pars.nonTerminalId NONTERM_DimensionPropertyList
            {
                // Cases 122 and 123 are the dimension-side counterparts of 120 and 121, numbered
                // two higher.
                [CompilationMapping(SourceConstructFlags.UnionCase, 122)]
                get
                {
                    return Pars.nonTerminalId._unique_NONTERM_DimensionPropertyList;
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public bool IsNONTERM_DimensionPropertyList
            {
                [DebuggerNonUserCode()]
                get
                {
                    // Tag 122 gives true. Tag 120, the cell-list counterpart, gives false, so code
                    // that handles both lists has to test both properties.
                    return (this.Tag == 122);
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public static Pars.nonTerminalId NONTERM_DimensionPropertyListItem
            {
                [CompilationMapping(SourceConstructFlags.UnionCase, 123)]
                get
                {
                    return Pars.nonTerminalId._unique_NONTERM_DimensionPropertyListItem;
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public bool IsNONTERM_DimensionPropertyListItem
            {
                [DebuggerNonUserCode()]
                get
                {
                    // Tag 123 only. This ends the property-list group; the string-related cases
                    // start at 124.
                    return (this.Tag == 123);
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public static Pars.nonTerminalId NONTERM_BaseString
            {
                // Case 124. The string group runs from 124 to 128, with Number at 129 right after
                // it.
                [CompilationMapping(SourceConstructFlags.UnionCase, 124)]
                get
                {
                    return Pars.nonTerminalId._unique_NONTERM_BaseString;
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public bool IsNONTERM_BaseString
            {
                [DebuggerNonUserCode()]
                get
                {
                    // Worked case: Tag 124 gives true here, while IsNONTERM_String (125) and
                    // IsNONTERM_StringPrimitive (128) give false. Each string case needs its own
                    // test.
                    return (this.Tag == 124);
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public static Pars.nonTerminalId NONTERM_String
            {
                [CompilationMapping(SourceConstructFlags.UnionCase, 125)]
                get
                {
                    return Pars.nonTerminalId._unique_NONTERM_String;
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public bool IsNONTERM_String
            {
                [DebuggerNonUserCode()]
                get
                {
                    // Tag 125 only. Neighbouring string cases give false here, so this test cannot
                    // be used as a general string check.
                    return (this.Tag == 125);
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public static Pars.nonTerminalId NONTERM_QuotedExpression
            {
                // Case 126. Like every getter in this block, it returns the value in its own
                // static field and does not depend on any other case's field.
                [CompilationMapping(SourceConstructFlags.UnionCase, 126)]
                get
                {
                    return Pars.nonTerminalId._unique_NONTERM_QuotedExpression;
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public bool IsNONTERM_QuotedExpression
            {
                [DebuggerNonUserCode()]
                get
                {
                    // True only for Tag 126.
                    return (this.Tag == 126);
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public static Pars.nonTerminalId NONTERM_StringSeries
            {
                [CompilationMapping(SourceConstructFlags.UnionCase, 127)]
                get
                {
                    return Pars.nonTerminalId._unique_NONTERM_StringSeries;
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public bool IsNONTERM_StringSeries
            {
                [DebuggerNonUserCode()]
                get
                {
                    // Tag 127 only. A series case and a primitive case (128) never match each
                    // other's test.
                    return (this.Tag == 127);
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public static Pars.nonTerminalId NONTERM_StringPrimitive
            {
                [CompilationMapping(SourceConstructFlags.UnionCase, 128)]
                get
                {
                    return Pars.nonTerminalId._unique_NONTERM_StringPrimitive;
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public bool IsNONTERM_StringPrimitive
            {
                [DebuggerNonUserCode()]
                get
                {
                    // Worked case: Tag 128 gives true. Tag 129, the next case, gives false, which
                    // marks the boundary between the string group and the number case.
                    return (this.Tag == 128);
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public static Pars.nonTerminalId NONTERM_Number
            {
                [CompilationMapping(SourceConstructFlags.UnionCase, 129)]
                get
                {
                    return Pars.nonTerminalId._unique_NONTERM_Number;
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public bool IsNONTERM_Number
            {
                [DebuggerNonUserCode()]
                get
                {
                    // Tag 129 only. This is the single numeric case in the block.
                    return (this.Tag == 129);
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public static Pars.nonTerminalId NONTERM_AssignmentExpression
            {
                // Case 130 starts the expression-related cases, which run through Expression at
                // 133.
                [CompilationMapping(SourceConstructFlags.UnionCase, 130)]
                get
                {
                    return Pars.nonTerminalId._unique_NONTERM_AssignmentExpression;
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public bool IsNONTERM_AssignmentExpression
            {
                [DebuggerNonUserCode()]
                get
                {
                    // True only for Tag 130.
                    return (this.Tag == 130);
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public static Pars.nonTerminalId NONTERM_ExpressionList
            {
                [CompilationMapping(SourceConstructFlags.UnionCase, 131)]
                get
                {
                    return Pars.nonTerminalId._unique_NONTERM_ExpressionList;
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public bool IsNONTERM_ExpressionList
            {
                [DebuggerNonUserCode()]
                get
                {
                    // Worked case: Tag 131 gives true here. IsNONTERM_Expression (133) and
                    // IsNONTERM_ExpressionNoAs (132) give false, so list, no-As and plain
                    // expressions are all told apart.
                    return (this.Tag == 131);
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public static Pars.nonTerminalId NONTERM_ExpressionNoAs
            {
                [CompilationMapping(SourceConstructFlags.UnionCase, 132)]
                get
                {
                    return Pars.nonTerminalId._unique_NONTERM_ExpressionNoAs;
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public bool IsNONTERM_ExpressionNoAs
            {
                [DebuggerNonUserCode()]
                get
                {
                    // Tag 132 only. It is kept separate from 133, so code that accepts either kind
                    // of expression has to test both.
                    return (this.Tag == 132);
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public static Pars.nonTerminalId NONTERM_Expression
            {
                [CompilationMapping(SourceConstructFlags.UnionCase, 133)]
                get
                {
                    return Pars.nonTerminalId._unique_NONTERM_Expression;
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public bool IsNONTERM_Expression
            {
                [DebuggerNonUserCode()]
                get
                {
                    // True only for Tag 133.
                    return (this.Tag == 133);
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public static Pars.nonTerminalId NONTERM_Set
            {
                [CompilationMapping(SourceConstructFlags.UnionCase, 134)]
                get
                {
                    return Pars.nonTerminalId._unique_NONTERM_Set;
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public bool IsNONTERM_Set
            {
                [DebuggerNonUserCode()]
                get
                {
                    // Tag 134 only. Set and tuple cases (134 and 135) are adjacent but each passes
                    // only its own test.
                    return (this.Tag == 134);
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public static Pars.nonTerminalId NONTERM_Tuple
            {
                [CompilationMapping(SourceConstructFlags.UnionCase, 135)]
                get
                {
                    return Pars.nonTerminalId._unique_NONTERM_Tuple;
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public bool IsNONTERM_Tuple
            {
                [DebuggerNonUserCode()]
                get
                {
                    // Worked case: Tag 135 gives true here and false from IsNONTERM_Set, which
                    // tests 134.
                    return (this.Tag == 135);
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public static Pars.nonTerminalId NONTERM_CurrentCubeStringExpression
            {
                [CompilationMapping(SourceConstructFlags.UnionCase, 136)]
                get
                {
                    return Pars.nonTerminalId._unique_NONTERM_CurrentCubeStringExpression;
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public bool IsNONTERM_CurrentCubeStringExpression
            {
                [DebuggerNonUserCode()]
                get
                {
                    // True only for Tag 136.
                    return (this.Tag == 136);
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public static Pars.nonTerminalId NONTERM_PreFunction
            {
                [CompilationMapping(SourceConstructFlags.UnionCase, 137)]
                get
                {
                    return Pars.nonTerminalId._unique_NONTERM_PreFunction;
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public bool IsNONTERM_PreFunction
            {
                [DebuggerNonUserCode()]
                get
                {
                    // Tag 137 only.
                    return (this.Tag == 137);
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public static Pars.nonTerminalId NONTERM_MemberFunction
            {
                [CompilationMapping(SourceConstructFlags.UnionCase, 138)]
                get
                {
                    return Pars.nonTerminalId._unique_NONTERM_MemberFunction;
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public bool IsNONTERM_MemberFunction
            {
                [DebuggerNonUserCode()]
                get
                {
                    // Worked case: Tag 138 gives true. IsNONTERM_Member (139) gives false for the
                    // same instance, so member-function and member cases are separate.
                    return (this.Tag == 138);
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public static Pars.nonTerminalId NONTERM_Member
            {
                [CompilationMapping(SourceConstructFlags.UnionCase, 139)]
                get
                {
                    return Pars.nonTerminalId._unique_NONTERM_Member;
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public bool IsNONTERM_Member
            {
                [DebuggerNonUserCode()]
                get
                {
                    // Tag 139 only. The list form of this case uses 140, so a single member and a
                    // member list are told apart by Tag.
                    return (this.Tag == 139);
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public static Pars.nonTerminalId NONTERM_MemberList
            {
                [CompilationMapping(SourceConstructFlags.UnionCase, 140)]
                get
                {
                    return Pars.nonTerminalId._unique_NONTERM_MemberList;
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public bool IsNONTERM_MemberList
            {
                [DebuggerNonUserCode()]
                get
                {
                    // True only for Tag 140.
                    return (this.Tag == 140);
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public static Pars.nonTerminalId NONTERM_StringExpression
            {
                [CompilationMapping(SourceConstructFlags.UnionCase, 141)]
                get
                {
                    return Pars.nonTerminalId._unique_NONTERM_StringExpression;
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public bool IsNONTERM_StringExpression
            {
                [DebuggerNonUserCode()]
                get
                {
                    // Tag 141 only. This is the last Tag test in the block.
                    return (this.Tag == 141);
                }
            }
            
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode()]
            public static Pars.nonTerminalId NONTERM_StringStatementList
            {
                // Case 142, the highest number in this block. The attribute number here and Tag
                // 142 must stay the same wherever the union checks for this case.
                [CompilationMapping(SourceConstructFlags.UnionCase, 142)]
                get
                {
                    // Returns the static-field value for case 142 without allocating, in the same
                    // way as every other getter in this block.
                    return Pars.nonTerminalId._unique_NONTERM_StringStatementList;
                }
            }
        }
    }
}
