/*
 * Exposes one group of the parser's nonterminal identifiers as cases of a tagged union. For each
 * case with a tag from 57 through 84, a static getter returns the instance stored in its matching
 * _unique_ field. A paired instance property reports whether a value carries that case's tag. Tag
 * 56 is the exception: it has a tester here but no getter. Callers take a case from a getter and
 * later branch on it through the Is properties or Tag, so each getter's union-case index must keep
 * matching its tester's constant.
 */
using System;

namespace Pelvazo.Mdx.Parser
{
    public static partial class Pars
    {
        public sealed partial class nonTerminalId: IEquatable<nonTerminalId>, System.Collections.IStructuralEquatable, IComparable<nonTerminalId>, IComparable, System.Collections.IStructuralComparable
		{
            #region tags
			/// <summary>
			/// The two debugger attributes hide the member from variable windows and mark it as
			/// non-user code for stepping. They do not change behaviour at run time, so every
			/// tester here gives the same answer in any build.
			/// </summary>
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public bool IsNONTERM_Property
			{
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get { 
// Handles tag 56, the case just before this group, whose getter is not among these members. The
// check reads Tag on each call and never compares references, so any instance with Tag 56 reports
// true.
return this.Tag == 56; }
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public static Pars.nonTerminalId NONTERM_CreateKPI
			{
				// The second argument, 57, is the union-case index that FSharp.Core reflection
				// reads to link this getter to its case. It must stay equal to the constant that
				// IsNONTERM_CreateKPI tests.
				[Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 57)]
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get
				{
					// Reads the stored static instance and allocates nothing. Repeated calls
					// therefore return the same reference for as long as that field holds it.
					return Pars.nonTerminalId._unique_NONTERM_CreateKPI;
				}
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public bool IsNONTERM_CreateKPI
			{
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get { 
// Example: an instance with Tag 57 gives true, while one with Tag 58 (the KpiPropertyList case)
// gives false. Each tester compares against exactly one constant.
return this.Tag == 57; }
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public static Pars.nonTerminalId NONTERM_KpiPropertyList
			{
				// Index 58 follows 57 with no gap, and the indexes in this group run one per case
				// up to 84. Inserting a case in the middle would shift every later index and every
				// tester constant together.
				[Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 58)]
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get
				{
					return Pars.nonTerminalId._unique_NONTERM_KpiPropertyList;
				}
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public bool IsNONTERM_KpiPropertyList
			{
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get { 
// True only for 58. The property-list case and the single-property case at 59 have separate tags,
// so code that accepts either must test both.
return this.Tag == 58; }
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public static Pars.nonTerminalId NONTERM_KpiProperty
			{
				// Index 59 pairs with the constant 59 in IsNONTERM_KpiProperty below. Changing one
				// without the other makes the tester disagree with the case this getter is mapped
				// to.
				[Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 59)]
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get
				{
					return Pars.nonTerminalId._unique_NONTERM_KpiProperty;
				}
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public bool IsNONTERM_KpiProperty
			{
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get { 
// For Tag 59 this gives true; for 58 or 60 it gives false. Neighbouring cases never overlap,
// because each test is a plain equality.
return this.Tag == 59; }
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public static Pars.nonTerminalId NONTERM_CreateSessionCube
			{
				// Index 60 starts the run of SessionCube cases, which continue through index 80.
				[Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 60)]
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get
				{
					return Pars.nonTerminalId._unique_NONTERM_CreateSessionCube;
				}
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public bool IsNONTERM_CreateSessionCube
			{
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get { 
// The test depends only on Tag, so it gives the same result for the shared instance and for any
// other object whose Tag is 60.
return this.Tag == 60; }
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public static Pars.nonTerminalId NONTERM_SessionCubeNameList
			{
				// Index 61 belongs to the name-list case; the single-name case sits one step later
				// at 62.
				[Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 61)]
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get
				{
					return Pars.nonTerminalId._unique_NONTERM_SessionCubeNameList;
				}
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public bool IsNONTERM_SessionCubeNameList
			{
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get { 
// Example: a value whose Tag is 62 (the single-name case) makes this false, while a value with Tag
// 61 makes it true.
return this.Tag == 61; }
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public static Pars.nonTerminalId NONTERM_SessionCubeName
			{
				[Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 62)]
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get
				{
					// Returns the shared instance kept in the _unique_ field for this case. The
					// getter takes no input, so it has no empty or null argument to handle.
					return Pars.nonTerminalId._unique_NONTERM_SessionCubeName;
				}
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public bool IsNONTERM_SessionCubeName
			{
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get { 
// Compares against 62, the same number as the index on the NONTERM_SessionCubeName getter above.
return this.Tag == 62; }
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public static Pars.nonTerminalId NONTERM_SessionCubeParamList
			{
				// Index 63 marks the parameter-list case, and index 64 marks the single parameter.
				[Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 63)]
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get
				{
					return Pars.nonTerminalId._unique_NONTERM_SessionCubeParamList;
				}
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public bool IsNONTERM_SessionCubeParamList
			{
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get { 
// True only when Tag equals 63; a value with Tag 64 from the single-parameter case gives false.
return this.Tag == 63; }
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public static Pars.nonTerminalId NONTERM_SessionCubeParam
			{
				[Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 64)]
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get
				{
					// Reads the static field on every call and does nothing more.
					return Pars.nonTerminalId._unique_NONTERM_SessionCubeParam;
				}
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public bool IsNONTERM_SessionCubeParam
			{
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get { 
// One equality check against 64, with no range test, so values 63 and 65 both give false.
return this.Tag == 64; }
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public static Pars.nonTerminalId NONTERM_SessionCubeMeasure
			{
				// Index 65 matches the constant tested in IsNONTERM_SessionCubeMeasure.
				[Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 65)]
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get
				{
					return Pars.nonTerminalId._unique_NONTERM_SessionCubeMeasure;
				}
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public bool IsNONTERM_SessionCubeMeasure
			{
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get { 
// Example: Tag 65 gives true; Tag 66 (the dimensions-definition case) gives false.
return this.Tag == 65; }
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public static Pars.nonTerminalId NONTERM_SessionCubeDimsDefinition
			{
				// Index 66 is followed by 67 for the source-dimension case and 68 for the
				// from-clause case, so these three related cases have three separate tags.
				[Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 66)]
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get
				{
					return Pars.nonTerminalId._unique_NONTERM_SessionCubeDimsDefinition;
				}
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public bool IsNONTERM_SessionCubeDimsDefinition
			{
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get { 
// Tests only 66, so a caller that wants any dimension-related case must also check 67, 68 and 69.
return this.Tag == 66; }
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public static Pars.nonTerminalId NONTERM_SessionCubeSourceDimDefinition
			{
				[Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 67)]
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get
				{
					return Pars.nonTerminalId._unique_NONTERM_SessionCubeSourceDimDefinition;
				}
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public bool IsNONTERM_SessionCubeSourceDimDefinition
			{
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get { 
// True for 67 alone. The tester below it, for 68, compares against a different constant, so at
// most one of the pair can be true for a given value.
return this.Tag == 67; }
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public static Pars.nonTerminalId NONTERM_SessionCubeDimFromClause
			{
				// Index 68 must stay equal to the constant in IsNONTERM_SessionCubeDimFromClause.
				[Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 68)]
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get
				{
					return Pars.nonTerminalId._unique_NONTERM_SessionCubeDimFromClause;
				}
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public bool IsNONTERM_SessionCubeDimFromClause
			{
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get { 
return this.Tag == 68; }
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public static Pars.nonTerminalId NONTERM_SessionCubeDimContentDef
			{
				// Index 69 is the dimension content-definition case, which comes just before the
				// level cases that start at 70.
				[Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 69)]
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get
				{
					return Pars.nonTerminalId._unique_NONTERM_SessionCubeDimContentDef;
				}
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public bool IsNONTERM_SessionCubeDimContentDef
			{
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get { 
// Example: Tag 69 gives true and Tag 70 gives false; the level cases that follow start at 70.
return this.Tag == 69; }
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public static Pars.nonTerminalId NONTERM_SessionCubeLevelList
			{
				// Indexes 70, 71 and 72 cover the level list, a single level definition and level
				// content, in that order.
				[Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 70)]
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get
				{
					return Pars.nonTerminalId._unique_NONTERM_SessionCubeLevelList;
				}
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public bool IsNONTERM_SessionCubeLevelList
			{
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get { 
// Compares with 70 only; a single level definition at 71 does not satisfy this test.
return this.Tag == 70; }
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public static Pars.nonTerminalId NONTERM_SessionCubeLevelDef
			{
				[Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 71)]
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get
				{
					return Pars.nonTerminalId._unique_NONTERM_SessionCubeLevelDef;
				}
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public bool IsNONTERM_SessionCubeLevelDef
			{
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get { 
// True exactly when Tag is 71.
return this.Tag == 71; }
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public static Pars.nonTerminalId NONTERM_SessionCubeLevelContentDef
			{
				[Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 72)]
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get
				{
					return Pars.nonTerminalId._unique_NONTERM_SessionCubeLevelContentDef;
				}
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public bool IsNONTERM_SessionCubeLevelContentDef
			{
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get { 
// Checks 72. As with every tester in this group, the comparison is a fixed integer equality and
// throws nothing for any Tag value.
return this.Tag == 72; }
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public static Pars.nonTerminalId NONTERM_SessionCubePropertyList
			{
				// Index 73 opens the property-list pair; the single property definition is 74.
				[Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 73)]
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get
				{
					return Pars.nonTerminalId._unique_NONTERM_SessionCubePropertyList;
				}
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public bool IsNONTERM_SessionCubePropertyList
			{
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get { 
// Example: Tag 73 gives true; Tag 74 gives false.
return this.Tag == 73; }
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public static Pars.nonTerminalId NONTERM_SessionCubePropertyDef
			{
				[Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 74)]
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get
				{
					return Pars.nonTerminalId._unique_NONTERM_SessionCubePropertyDef;
				}
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public bool IsNONTERM_SessionCubePropertyDef
			{
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get { 
return this.Tag == 74; }
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public static Pars.nonTerminalId NONTERM_SessionCubeGroupingList
			{
				// Indexes 75 through 78 cover the grouping cases: list, entity, mixed list and
				// mixed element.
				[Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 75)]
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get
				{
					return Pars.nonTerminalId._unique_NONTERM_SessionCubeGroupingList;
				}
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public bool IsNONTERM_SessionCubeGroupingList
			{
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get { 
// Only 75 matches, so the entity case at 76 needs its own check.
return this.Tag == 75; }
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public static Pars.nonTerminalId NONTERM_SessionCubeGroupingEntity
			{
				[Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 76)]
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get
				{
					return Pars.nonTerminalId._unique_NONTERM_SessionCubeGroupingEntity;
				}
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public bool IsNONTERM_SessionCubeGroupingEntity
			{
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get { 
return this.Tag == 76; }
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public static Pars.nonTerminalId NONTERM_SessionCubeGrpMixedList
			{
				[Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 77)]
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get
				{
					return Pars.nonTerminalId._unique_NONTERM_SessionCubeGrpMixedList;
				}
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public bool IsNONTERM_SessionCubeGrpMixedList
			{
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get { 
// True for 77 alone; the mixed element at 78 is a separate case.
return this.Tag == 77; }
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public static Pars.nonTerminalId NONTERM_SessionCubeGrpMixedElement
			{
				[Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 78)]
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get
				{
					return Pars.nonTerminalId._unique_NONTERM_SessionCubeGrpMixedElement;
				}
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public bool IsNONTERM_SessionCubeGrpMixedElement
			{
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get { 
return this.Tag == 78; }
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public static Pars.nonTerminalId NONTERM_SessionCubeMemberList
			{
				// Indexes 79 and 80 are the member list and member definition, the last of the
				// SessionCube cases.
				[Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 79)]
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get
				{
					return Pars.nonTerminalId._unique_NONTERM_SessionCubeMemberList;
				}
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public bool IsNONTERM_SessionCubeMemberList
			{
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get { 
return this.Tag == 79; }
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public static Pars.nonTerminalId NONTERM_SessionCubeMemberDef
			{
				[Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 80)]
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get
				{
					return Pars.nonTerminalId._unique_NONTERM_SessionCubeMemberDef;
				}
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public bool IsNONTERM_SessionCubeMemberDef
			{
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get { 
// Compares with 80, which ends the SessionCube run; the next case, 81, is a different statement
// form.
return this.Tag == 80; }
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public static Pars.nonTerminalId NONTERM_CreateSetStatement
			{
				// Index 81 starts the statement cases that close the group: set creation at 81,
				// its properties at 82, subcube at 83, and drop action at 84.
				[Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 81)]
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get
				{
					return Pars.nonTerminalId._unique_NONTERM_CreateSetStatement;
				}
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public bool IsNONTERM_CreateSetStatement
			{
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get { 
// Example: Tag 81 gives true, while Tag 82 (the set-properties case) gives false.
return this.Tag == 81; }
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public static Pars.nonTerminalId NONTERM_CreateSetProperties
			{
				[Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 82)]
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get
				{
					return Pars.nonTerminalId._unique_NONTERM_CreateSetProperties;
				}
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public bool IsNONTERM_CreateSetProperties
			{
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get { 
// True only for 82.
return this.Tag == 82; }
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public static Pars.nonTerminalId NONTERM_CreateSubcubeStatement
			{
				[Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 83)]
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get
				{
					return Pars.nonTerminalId._unique_NONTERM_CreateSubcubeStatement;
				}
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public bool IsNONTERM_CreateSubcubeStatement
			{
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get { 
// Checks 83 and nothing else.
return this.Tag == 83; }
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public static Pars.nonTerminalId NONTERM_DropActionStatement
			{
				// Index 84 is the highest in this group. A case added after it would take 85 and
				// need a matching tester constant.
				[Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 84)]
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get
				{
					return Pars.nonTerminalId._unique_NONTERM_DropActionStatement;
				}
			}
			[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
			[System.Diagnostics.DebuggerNonUserCodeAttribute]
			public bool IsNONTERM_DropActionStatement
			{
				[System.Diagnostics.DebuggerNonUserCodeAttribute]
				get { 
// For Tag 84 this gives true; any other tag, including 83 just before it, gives false.
return this.Tag == 84; }
			}
			#endregion

		}
    }
}
