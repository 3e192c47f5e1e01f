/*
 * Defines a closed set of parser nonterminal identifiers as one sealed class whose instances
 * differ only by an integer tag. Each case has a static getter that returns an instance read from
 * a matching static field. Most cases also have an instance Is property that compares the tag
 * against that case's number. The CompilationMapping attribute on each getter gives the F# union
 * case index, from 0 for NONTERM__startstart to 28 for NONTERM_CreateActionOption, and the Is
 * checks use the same numbers. Callers pick a case through its getter and classify an instance
 * through the Is properties, so a stored instance must be built with its case index for the two to
 * agree.
 */
using System;

namespace Pelvazo.Mdx.Parser
{
    public static partial class Pars
    {
        public sealed partial class nonTerminalId :
          System.IEquatable<Pelvazo.Mdx.Parser.Pars.nonTerminalId>, System.Collections.IStructuralEquatable, System.IComparable<Pelvazo.Mdx.Parser.Pars.nonTerminalId>, System.IComparable, System.Collections.IStructuralComparable
        {
            /// <summary>
            /// Stores the case number as given, with no range check. An instance built with a tag
            /// such as 40 or -1 makes every Is property here return false. The constructor is
            /// internal, so only code in this assembly can create new instances.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            internal nonTerminalId(System.Int32 _tag) { this._tag = _tag; }
            /// <summary>
            /// Case 0, the first of the set. The getter reads the stored field and does not call
            /// the constructor, so every read returns the same object as long as the field is
            /// unchanged. DebuggerBrowsable Never hides it from the debugger's variable windows, so
            /// inspect _tag instead when debugging.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pelvazo.Mdx.Parser.Pars.nonTerminalId NONTERM__startstart
            {
                // The CompilationMapping attribute marks this getter as union case 0 for F#
                // reflection. That index must stay equal to the tag that IsNONTERM__startstart
                // tests.
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 0)]
                get
                {
                    return Pelvazo.Mdx.Parser.Pars.nonTerminalId._unique_NONTERM__startstart;
                }
            }

            /// <summary>
            /// True only when _tag equals 0. An instance built with tag 1 reads false here and true
            /// on IsNONTERM_start.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Boolean IsNONTERM__startstart
            {
                // DebuggerNonUserCode makes the debugger step over this one-line comparison
                // instead of stopping inside it.
                [System.Diagnostics.DebuggerNonUserCode()]
                get
                {
                    return this._tag == 0;
                }
            }

            /// <summary>
            /// Case 1. Returns the instance held in its static field, and the attribute index below
            /// must match the 1 tested by IsNONTERM_start.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pelvazo.Mdx.Parser.Pars.nonTerminalId NONTERM_start
            {
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 1)]
                get
                {
                    return Pelvazo.Mdx.Parser.Pars.nonTerminalId._unique_NONTERM_start;
                }
            }

            /// <summary>
            /// Tests _tag against 1. Each Is property here compares with a different constant, so
            /// at most one of them is true for any instance.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Boolean IsNONTERM_start
            {
                [System.Diagnostics.DebuggerNonUserCode()]
                get
                {
                    return this._tag == 1;
                }
            }

            /// <summary>
            /// Case 2. It is tagged 2 in its CompilationMapping attribute and pairs with
            /// IsNONTERM_Statement.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pelvazo.Mdx.Parser.Pars.nonTerminalId NONTERM_Statement
            {
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 2)]
                get
                {
                    return Pelvazo.Mdx.Parser.Pars.nonTerminalId._unique_NONTERM_Statement;
                }
            }

            /// <summary>
            /// True for _tag 2. For _tag 3 it is false, and IsNONTERM_ScriptingStatement is the one
            /// that reads true.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Boolean IsNONTERM_Statement
            {
                [System.Diagnostics.DebuggerNonUserCode()]
                get
                {
                    return this._tag == 2;
                }
            }

            /// <summary>
            /// Case 3. If this index is renumbered, the constant in IsNONTERM_ScriptingStatement
            /// must change with it, or the two will disagree.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pelvazo.Mdx.Parser.Pars.nonTerminalId NONTERM_ScriptingStatement
            {
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 3)]
                get
                {
                    return Pelvazo.Mdx.Parser.Pars.nonTerminalId._unique_NONTERM_ScriptingStatement;
                }
            }

            /// <summary>
            /// Compares _tag with 3, so it is true only for instances built with that tag.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Boolean IsNONTERM_ScriptingStatement
            {
                [System.Diagnostics.DebuggerNonUserCode()]
                get
                {
                    return this._tag == 3;
                }
            }

            /// <summary>
            /// Case 4. Returns the instance stored for NONTERM_FreezeStatement.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pelvazo.Mdx.Parser.Pars.nonTerminalId NONTERM_FreezeStatement
            {
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 4)]
                get
                {
                    return Pelvazo.Mdx.Parser.Pars.nonTerminalId._unique_NONTERM_FreezeStatement;
                }
            }

            /// <summary>
            /// True when _tag is 4. An instance built with 5 fails here and passes
            /// IsNONTERM_ScopeStatement.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Boolean IsNONTERM_FreezeStatement
            {
                [System.Diagnostics.DebuggerNonUserCode()]
                get
                {
                    return this._tag == 4;
                }
            }

            /// <summary>
            /// Case 5, carrying union case index 5 in its attribute.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pelvazo.Mdx.Parser.Pars.nonTerminalId NONTERM_ScopeStatement
            {
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 5)]
                get
                {
                    return Pelvazo.Mdx.Parser.Pars.nonTerminalId._unique_NONTERM_ScopeStatement;
                }
            }

            /// <summary>
            /// Checks _tag == 5. Any other tag, including out-of-range ones, gives false.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Boolean IsNONTERM_ScopeStatement
            {
                [System.Diagnostics.DebuggerNonUserCode()]
                get
                {
                    return this._tag == 5;
                }
            }

            /// <summary>
            /// Case 6. Returns the stored NONTERM_SubcubeExpression instance.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pelvazo.Mdx.Parser.Pars.nonTerminalId NONTERM_SubcubeExpression
            {
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 6)]
                get
                {
                    return Pelvazo.Mdx.Parser.Pars.nonTerminalId._unique_NONTERM_SubcubeExpression;
                }
            }

            /// <summary>
            /// True for _tag 6 only. Tag 7 belongs to NONTERM_AuxiliarySubcubeList.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Boolean IsNONTERM_SubcubeExpression
            {
                [System.Diagnostics.DebuggerNonUserCode()]
                get
                {
                    return this._tag == 6;
                }
            }

            /// <summary>
            /// Case 7. Its index must stay one-to-one with the 7 tested in
            /// IsNONTERM_AuxiliarySubcubeList.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pelvazo.Mdx.Parser.Pars.nonTerminalId NONTERM_AuxiliarySubcubeList
            {
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 7)]
                get
                {
                    return Pelvazo.Mdx.Parser.Pars.nonTerminalId._unique_NONTERM_AuxiliarySubcubeList;
                }
            }

            /// <summary>
            /// Compares _tag with 7. For an instance built with 8 this is false and
            /// IsNONTERM_AuxiliarySubcube is true.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Boolean IsNONTERM_AuxiliarySubcubeList
            {
                [System.Diagnostics.DebuggerNonUserCode()]
                get
                {
                    return this._tag == 7;
                }
            }

            /// <summary>
            /// Case 8. Returns the stored NONTERM_AuxiliarySubcube instance.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pelvazo.Mdx.Parser.Pars.nonTerminalId NONTERM_AuxiliarySubcube
            {
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 8)]
                get
                {
                    return Pelvazo.Mdx.Parser.Pars.nonTerminalId._unique_NONTERM_AuxiliarySubcube;
                }
            }

            /// <summary>
            /// True only when _tag is 8.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Boolean IsNONTERM_AuxiliarySubcube
            {
                [System.Diagnostics.DebuggerNonUserCode()]
                get
                {
                    return this._tag == 8;
                }
            }

            /// <summary>
            /// Case 9. The attribute index and the Is constant below are both 9.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pelvazo.Mdx.Parser.Pars.nonTerminalId NONTERM_LimitedSet
            {
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 9)]
                get
                {
                    return Pelvazo.Mdx.Parser.Pars.nonTerminalId._unique_NONTERM_LimitedSet;
                }
            }

            /// <summary>
            /// Checks _tag == 9. For 10 it is false, and IsNONTERM_DataDefinitionStatement reads
            /// true.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Boolean IsNONTERM_LimitedSet
            {
                [System.Diagnostics.DebuggerNonUserCode()]
                get
                {
                    return this._tag == 9;
                }
            }

            /// <summary>
            /// Case 10, the first two-digit index in the sequence.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pelvazo.Mdx.Parser.Pars.nonTerminalId NONTERM_DataDefinitionStatement
            {
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 10)]
                get
                {
                    return Pelvazo.Mdx.Parser.Pars.nonTerminalId._unique_NONTERM_DataDefinitionStatement;
                }
            }

            /// <summary>
            /// True when _tag equals 10.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Boolean IsNONTERM_DataDefinitionStatement
            {
                [System.Diagnostics.DebuggerNonUserCode()]
                get
                {
                    return this._tag == 10;
                }
            }

            /// <summary>
            /// Case 11. Returns the stored NONTERM_AlterCubeStatement instance.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pelvazo.Mdx.Parser.Pars.nonTerminalId NONTERM_AlterCubeStatement
            {
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 11)]
                get
                {
                    return Pelvazo.Mdx.Parser.Pars.nonTerminalId._unique_NONTERM_AlterCubeStatement;
                }
            }

            /// <summary>
            /// Compares _tag with 11. An instance built with 12 reads false here.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Boolean IsNONTERM_AlterCubeStatement
            {
                [System.Diagnostics.DebuggerNonUserCode()]
                get
                {
                    return this._tag == 11;
                }
            }

            /// <summary>
            /// Case 12. Its index matches the 12 tested by IsNONTERM_AlterClauseList.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pelvazo.Mdx.Parser.Pars.nonTerminalId NONTERM_AlterClauseList
            {
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 12)]
                get
                {
                    return Pelvazo.Mdx.Parser.Pars.nonTerminalId._unique_NONTERM_AlterClauseList;
                }
            }

            /// <summary>
            /// True for _tag 12 only.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Boolean IsNONTERM_AlterClauseList
            {
                [System.Diagnostics.DebuggerNonUserCode()]
                get
                {
                    return this._tag == 12;
                }
            }

            /// <summary>
            /// Case 13. Returns the instance stored for NONTERM_AlterClause.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pelvazo.Mdx.Parser.Pars.nonTerminalId NONTERM_AlterClause
            {
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 13)]
                get
                {
                    return Pelvazo.Mdx.Parser.Pars.nonTerminalId._unique_NONTERM_AlterClause;
                }
            }

            /// <summary>
            /// Checks _tag == 13. Tag 14 instead satisfies IsNONTERM_CreateDimensionMemberClause.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Boolean IsNONTERM_AlterClause
            {
                [System.Diagnostics.DebuggerNonUserCode()]
                get
                {
                    return this._tag == 13;
                }
            }

            /// <summary>
            /// Case 14, with union case index 14.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pelvazo.Mdx.Parser.Pars.nonTerminalId NONTERM_CreateDimensionMemberClause
            {
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 14)]
                get
                {
                    return Pelvazo.Mdx.Parser.Pars.nonTerminalId._unique_NONTERM_CreateDimensionMemberClause;
                }
            }

            /// <summary>
            /// True when _tag is 14, false for every other value.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Boolean IsNONTERM_CreateDimensionMemberClause
            {
                [System.Diagnostics.DebuggerNonUserCode()]
                get
                {
                    return this._tag == 14;
                }
            }

            /// <summary>
            /// Case 15. Returns the stored NONTERM_CreateDimensionPropertyList instance.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pelvazo.Mdx.Parser.Pars.nonTerminalId NONTERM_CreateDimensionPropertyList
            {
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 15)]
                get
                {
                    return Pelvazo.Mdx.Parser.Pars.nonTerminalId._unique_NONTERM_CreateDimensionPropertyList;
                }
            }

            /// <summary>
            /// Compares _tag with 15. An instance built with 16 fails here and passes
            /// IsNONTERM_CreateDimensionProperty.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Boolean IsNONTERM_CreateDimensionPropertyList
            {
                [System.Diagnostics.DebuggerNonUserCode()]
                get
                {
                    return this._tag == 15;
                }
            }

            /// <summary>
            /// Case 16. The attribute index must stay equal to the 16 in the Is check below.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pelvazo.Mdx.Parser.Pars.nonTerminalId NONTERM_CreateDimensionProperty
            {
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 16)]
                get
                {
                    return Pelvazo.Mdx.Parser.Pars.nonTerminalId._unique_NONTERM_CreateDimensionProperty;
                }
            }

            /// <summary>
            /// True only for _tag 16.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Boolean IsNONTERM_CreateDimensionProperty
            {
                [System.Diagnostics.DebuggerNonUserCode()]
                get
                {
                    return this._tag == 16;
                }
            }

            /// <summary>
            /// Case 17. Returns the stored NONTERM_RemoveDimensionMemberClause instance.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pelvazo.Mdx.Parser.Pars.nonTerminalId NONTERM_RemoveDimensionMemberClause
            {
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 17)]
                get
                {
                    return Pelvazo.Mdx.Parser.Pars.nonTerminalId._unique_NONTERM_RemoveDimensionMemberClause;
                }
            }

            /// <summary>
            /// Checks _tag == 17. For 18 it is false, and IsNONTERM_MoveDimensionMemberClause reads
            /// true.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Boolean IsNONTERM_RemoveDimensionMemberClause
            {
                [System.Diagnostics.DebuggerNonUserCode()]
                get
                {
                    return this._tag == 17;
                }
            }

            /// <summary>
            /// Case 18, with union case index 18.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pelvazo.Mdx.Parser.Pars.nonTerminalId NONTERM_MoveDimensionMemberClause
            {
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 18)]
                get
                {
                    return Pelvazo.Mdx.Parser.Pars.nonTerminalId._unique_NONTERM_MoveDimensionMemberClause;
                }
            }

            /// <summary>
            /// True when _tag equals 18.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Boolean IsNONTERM_MoveDimensionMemberClause
            {
                [System.Diagnostics.DebuggerNonUserCode()]
                get
                {
                    return this._tag == 18;
                }
            }

            /// <summary>
            /// Case 19. Returns the instance stored for NONTERM_UpdateClause.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pelvazo.Mdx.Parser.Pars.nonTerminalId NONTERM_UpdateClause
            {
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 19)]
                get
                {
                    return Pelvazo.Mdx.Parser.Pars.nonTerminalId._unique_NONTERM_UpdateClause;
                }
            }

            /// <summary>
            /// Compares _tag with 19. An instance built with 20 reads false here.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Boolean IsNONTERM_UpdateClause
            {
                [System.Diagnostics.DebuggerNonUserCode()]
                get
                {
                    return this._tag == 19;
                }
            }

            /// <summary>
            /// Case 20. Its index matches the 20 tested in IsNONTERM_UpdateDimensionPropertyList.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pelvazo.Mdx.Parser.Pars.nonTerminalId NONTERM_UpdateDimensionPropertyList
            {
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 20)]
                get
                {
                    return Pelvazo.Mdx.Parser.Pars.nonTerminalId._unique_NONTERM_UpdateDimensionPropertyList;
                }
            }

            /// <summary>
            /// True for _tag 20 only.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Boolean IsNONTERM_UpdateDimensionPropertyList
            {
                [System.Diagnostics.DebuggerNonUserCode()]
                get
                {
                    return this._tag == 20;
                }
            }

            /// <summary>
            /// Case 21. Returns the stored NONTERM_UpdateDimensionProperty instance.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pelvazo.Mdx.Parser.Pars.nonTerminalId NONTERM_UpdateDimensionProperty
            {
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 21)]
                get
                {
                    return Pelvazo.Mdx.Parser.Pars.nonTerminalId._unique_NONTERM_UpdateDimensionProperty;
                }
            }

            /// <summary>
            /// Checks _tag == 21. Tag 22 instead satisfies IsNONTERM_CellCalculationClause.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Boolean IsNONTERM_UpdateDimensionProperty
            {
                [System.Diagnostics.DebuggerNonUserCode()]
                get
                {
                    return this._tag == 21;
                }
            }

            /// <summary>
            /// Case 22, carrying union case index 22.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pelvazo.Mdx.Parser.Pars.nonTerminalId NONTERM_CellCalculationClause
            {
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 22)]
                get
                {
                    return Pelvazo.Mdx.Parser.Pars.nonTerminalId._unique_NONTERM_CellCalculationClause;
                }
            }

            /// <summary>
            /// True when _tag is 22.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Boolean IsNONTERM_CellCalculationClause
            {
                [System.Diagnostics.DebuggerNonUserCode()]
                get
                {
                    return this._tag == 22;
                }
            }

            /// <summary>
            /// Case 23. Returns the stored NONTERM_CellCalculationPropertyList instance.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pelvazo.Mdx.Parser.Pars.nonTerminalId NONTERM_CellCalculationPropertyList
            {
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 23)]
                get
                {
                    return Pelvazo.Mdx.Parser.Pars.nonTerminalId._unique_NONTERM_CellCalculationPropertyList;
                }
            }

            /// <summary>
            /// Compares _tag with 23. For 24 it is false and IsNONTERM_CellCalculationProperty is
            /// true.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Boolean IsNONTERM_CellCalculationPropertyList
            {
                [System.Diagnostics.DebuggerNonUserCode()]
                get
                {
                    return this._tag == 23;
                }
            }

            /// <summary>
            /// Case 24. The attribute index and the Is constant below are both 24.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pelvazo.Mdx.Parser.Pars.nonTerminalId NONTERM_CellCalculationProperty
            {
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 24)]
                get
                {
                    return Pelvazo.Mdx.Parser.Pars.nonTerminalId._unique_NONTERM_CellCalculationProperty;
                }
            }

            /// <summary>
            /// True only for _tag 24.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Boolean IsNONTERM_CellCalculationProperty
            {
                [System.Diagnostics.DebuggerNonUserCode()]
                get
                {
                    return this._tag == 24;
                }
            }

            /// <summary>
            /// Case 25. Returns the instance stored for NONTERM_CreateActionStatement.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pelvazo.Mdx.Parser.Pars.nonTerminalId NONTERM_CreateActionStatement
            {
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 25)]
                get
                {
                    return Pelvazo.Mdx.Parser.Pars.nonTerminalId._unique_NONTERM_CreateActionStatement;
                }
            }

            /// <summary>
            /// Checks _tag == 25. An instance built with 26 reads false here and true on
            /// IsNONTERM_ActionBody.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Boolean IsNONTERM_CreateActionStatement
            {
                [System.Diagnostics.DebuggerNonUserCode()]
                get
                {
                    return this._tag == 25;
                }
            }

            /// <summary>
            /// Case 26, with union case index 26.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pelvazo.Mdx.Parser.Pars.nonTerminalId NONTERM_ActionBody
            {
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 26)]
                get
                {
                    return Pelvazo.Mdx.Parser.Pars.nonTerminalId._unique_NONTERM_ActionBody;
                }
            }

            /// <summary>
            /// True when _tag equals 26.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Boolean IsNONTERM_ActionBody
            {
                [System.Diagnostics.DebuggerNonUserCode()]
                get
                {
                    return this._tag == 26;
                }
            }

            /// <summary>
            /// Case 27. Returns the stored NONTERM_CreateActionOptionList instance.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pelvazo.Mdx.Parser.Pars.nonTerminalId NONTERM_CreateActionOptionList
            {
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 27)]
                get
                {
                    return Pelvazo.Mdx.Parser.Pars.nonTerminalId._unique_NONTERM_CreateActionOptionList;
                }
            }

            /// <summary>
            /// Compares _tag with 27, the highest constant tested by any Is property here. An
            /// instance built with 28 therefore reads false on every one of them.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public Boolean IsNONTERM_CreateActionOptionList
            {
                [System.Diagnostics.DebuggerNonUserCode()]
                get
                {
                    return this._tag == 27;
                }
            }

            /// <summary>
            /// Case 28, the last index in the set. Returns the stored NONTERM_CreateActionOption
            /// instance, and it has no Is property beside it, so callers test it by reading _tag or
            /// by comparing instances.
            /// </summary>
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            public static Pelvazo.Mdx.Parser.Pars.nonTerminalId NONTERM_CreateActionOption
            {
                // Union case index 28. Any case added after it would take 29 and need its own
                // getter and stored instance built with that tag.
                [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 28)]
                get
                {
                    return Pelvazo.Mdx.Parser.Pars.nonTerminalId._unique_NONTERM_CreateActionOption;
                }
            }
        }

    }

}
