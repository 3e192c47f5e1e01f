/*
 * Defines cases of the Ast.stmt syntax-tree union, each a sealed-off immutable record of its child
 * statements, strings or flags. Every case class passes a distinct integer tag to the stmt base
 * constructor, numbered 25 through 37 in this part, and continues a numbering that CreateSubcube
 * (tag 24) began. Fields are written once in an internal constructor and read only through ItemN
 * properties. Each property carries a CompilationMapping pairing that same tag with the field's
 * zero-based position, so F#-aware tooling can rebuild the case from its parts.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Microsoft.FSharp.Core;

namespace Pelvazo.Mdx.Parser
{
	public static partial class Ast
	{
		public abstract partial class stmt
		{
			public partial class CreateSubcube : Ast.stmt
			{
				/// <summary>
				/// Second field of the CreateSubcube case: the mapping (24, 1) marks it as position
				/// 1 of tag 24, and it hands back the stored child statement unchanged.
				/// </summary>
				[DebuggerNonUserCode]
				[CompilationMapping(SourceConstructFlags.Field, 24, 1)]
				public Ast.stmt Item2
				{
					[DebuggerNonUserCode]
					get { return item2; }
				}
			}

			/// <summary>
			/// Case with two string parts, built with tag 25; Item1 and Item2 return the strings
			/// exactly as passed, with no trimming or null check.
			/// </summary>
			[Serializable]
			[SpecialName]
			[DebuggerTypeProxy(typeof(stmt.CubeMemberDebugTypeProxy))]
			[DebuggerDisplay("{__DebugDisplay(),nq}")]
			public class CubeMember : Ast.stmt
			{
				/// <summary>
				/// Raw fields are hidden from the debugger view so that only the properties, or the
				/// type proxy named above, are shown.
				/// </summary>
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				internal readonly string item1;

				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				internal readonly string item2;

				/// <summary>
				/// Internal, so only code in this assembly can create the case; null arguments are
				/// stored as given and surface later through the getters.
				/// </summary>
				[DebuggerNonUserCode]
				internal CubeMember(string item1, string item2)
					: base(25)
				{
					this.item1 = item1;
					this.item2 = item2;
				}

				[DebuggerNonUserCode]
				[CompilationMapping(SourceConstructFlags.Field, 25, 0)]
				public string Item1
				{
					[DebuggerNonUserCode]
					get { return item1; }
				}

				[DebuggerNonUserCode]
				[CompilationMapping(SourceConstructFlags.Field, 25, 1)]
				public string Item2
				{
					[DebuggerNonUserCode]
					get { return item2; }
				}
			}

			/// <summary>
			/// Wraps exactly one child statement under tag 26, adding a layer that tells this kind
			/// of statement apart while keeping the inner node intact.
			/// </summary>
			[Serializable]
			[SpecialName]
			[DebuggerTypeProxy(typeof(stmt.DataDefinitionStatementDebugTypeProxy))]
			[DebuggerDisplay("{__DebugDisplay(),nq}")]
			public class DataDefinitionStatement : Ast.stmt
			{
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				internal readonly Ast.stmt item;

				/// <summary>
				/// The single stmt is kept by reference, so the same child node may be shared by
				/// several parents.
				/// </summary>
				[DebuggerNonUserCode]
				internal DataDefinitionStatement(Ast.stmt item)
					: base(26)
				{
					this.item = item;
				}

				[DebuggerNonUserCode]
				[CompilationMapping(SourceConstructFlags.Field, 26, 0)]
				public Ast.stmt Item
				{
					[DebuggerNonUserCode]
					get { return item; }
				}
			}

			/// <summary>
			/// Single-child wrapper like the one above but with tag 27; a node of this case and one
			/// of tag 26 can hold the same inner statement yet still be told apart by tag.
			/// </summary>
			[Serializable]
			[SpecialName]
			[DebuggerTypeProxy(typeof(stmt.DataManipulationStatementDebugTypeProxy))]
			[DebuggerDisplay("{__DebugDisplay(),nq}")]
			public class DataManipulationStatement : Ast.stmt
			{
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				internal readonly Ast.stmt item;

				[DebuggerNonUserCode]
				internal DataManipulationStatement(Ast.stmt item)
					: base(27)
				{
					this.item = item;
				}

				[DebuggerNonUserCode]
				[CompilationMapping(SourceConstructFlags.Field, 27, 0)]
				public Ast.stmt Item
				{
					[DebuggerNonUserCode]
					get { return item; }
				}
			}

			/// <summary>
			/// Largest case here: six child statements under tag 28, exposed as Item1 through Item6
			/// with mapping positions 0 through 5 in that order.
			/// </summary>
			[Serializable]
			[SpecialName]
			[DebuggerTypeProxy(typeof(stmt.DimensionDebugTypeProxy))]
			[DebuggerDisplay("{__DebugDisplay(),nq}")]
			public class Dimension : Ast.stmt
			{
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				internal readonly Ast.stmt item1;

				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				internal readonly Ast.stmt item2;

				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				internal readonly Ast.stmt item3;

				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				internal readonly Ast.stmt item4;

				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				internal readonly Ast.stmt item5;

				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				internal readonly Ast.stmt item6;

				/// <summary>
				/// Argument order sets the field order: the fourth argument becomes item4 and is
				/// read back through Item4, whose mapping is (28, 3).
				/// </summary>
				[DebuggerNonUserCode]
				internal Dimension(Ast.stmt item1, Ast.stmt item2, Ast.stmt item3, Ast.stmt item4, Ast.stmt item5, Ast.stmt item6)
					: base(28)
				{
					this.item1 = item1;
					this.item2 = item2;
					this.item3 = item3;
					this.item4 = item4;
					this.item5 = item5;
					this.item6 = item6;
				}

				[DebuggerNonUserCode]
				[CompilationMapping(SourceConstructFlags.Field, 28, 0)]
				public Ast.stmt Item1
				{
					[DebuggerNonUserCode]
					get { return item1; }
				}

				[DebuggerNonUserCode]
				[CompilationMapping(SourceConstructFlags.Field, 28, 1)]
				public Ast.stmt Item2
				{
					[DebuggerNonUserCode]
					get { return item2; }
				}

				[DebuggerNonUserCode]
				[CompilationMapping(SourceConstructFlags.Field, 28, 2)]
				public Ast.stmt Item3
				{
					[DebuggerNonUserCode]
					get { return item3; }
				}

				[DebuggerNonUserCode]
				[CompilationMapping(SourceConstructFlags.Field, 28, 3)]
				public Ast.stmt Item4
				{
					[DebuggerNonUserCode]
					get { return item4; }
				}

				[DebuggerNonUserCode]
				[CompilationMapping(SourceConstructFlags.Field, 28, 4)]
				public Ast.stmt Item5
				{
					[DebuggerNonUserCode]
					get { return item5; }
				}

				[DebuggerNonUserCode]
				[CompilationMapping(SourceConstructFlags.Field, 28, 5)]
				public Ast.stmt Item6
				{
					[DebuggerNonUserCode]
					get { return item6; }
				}
			}

			/// <summary>
			/// One-child case under tag 29, holding a single nested statement.
			/// </summary>
			[Serializable]
			[SpecialName]
			[DebuggerTypeProxy(typeof(stmt.DimensionPropertyListDebugTypeProxy))]
			[DebuggerDisplay("{__DebugDisplay(),nq}")]
			public class DimensionPropertyList : Ast.stmt
			{
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				internal readonly Ast.stmt item;

				[DebuggerNonUserCode]
				internal DimensionPropertyList(Ast.stmt item)
					: base(29)
				{
					this.item = item;
				}

				[DebuggerNonUserCode]
				[CompilationMapping(SourceConstructFlags.Field, 29, 0)]
				public Ast.stmt Item
				{
					[DebuggerNonUserCode]
					get { return item; }
				}
			}

			/// <summary>
			/// One-child case under tag 30.
			/// </summary>
			[Serializable]
			[SpecialName]
			[DebuggerTypeProxy(typeof(stmt.DrillthroughStatementDebugTypeProxy))]
			[DebuggerDisplay("{__DebugDisplay(),nq}")]
			public class DrillthroughStatement : Ast.stmt
			{
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				internal readonly Ast.stmt item;

				[DebuggerNonUserCode]
				internal DrillthroughStatement(Ast.stmt item)
					: base(30)
				{
					this.item = item;
				}

				[DebuggerNonUserCode]
				[CompilationMapping(SourceConstructFlags.Field, 30, 0)]
				public Ast.stmt Item
				{
					[DebuggerNonUserCode]
					get { return item; }
				}
			}

			/// <summary>
			/// Two-child case under tag 31; same field shape as the tag 32 case below, so only the
			/// tag separates the two.
			/// </summary>
			[Serializable]
			[SpecialName]
			[DebuggerTypeProxy(typeof(stmt.DrillthroughStatementAttributesDebugTypeProxy))]
			[DebuggerDisplay("{__DebugDisplay(),nq}")]
			public class DrillthroughStatementAttributes : Ast.stmt
			{
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				internal readonly Ast.stmt item1;

				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				internal readonly Ast.stmt item2;

				[DebuggerNonUserCode]
				internal DrillthroughStatementAttributes(Ast.stmt item1, Ast.stmt item2)
					: base(31)
				{
					this.item1 = item1;
					this.item2 = item2;
				}

				[DebuggerNonUserCode]
				[CompilationMapping(SourceConstructFlags.Field, 31, 0)]
				public Ast.stmt Item1
				{
					[DebuggerNonUserCode]
					get { return item1; }
				}

				[DebuggerNonUserCode]
				[CompilationMapping(SourceConstructFlags.Field, 31, 1)]
				public Ast.stmt Item2
				{
					[DebuggerNonUserCode]
					get { return item2; }
				}
			}

			/// <summary>
			/// Two-child case under tag 32, with positions 0 and 1 for Item1 and Item2.
			/// </summary>
			[Serializable]
			[SpecialName]
			[DebuggerTypeProxy(typeof(stmt.DrillthroughStatementMaxRowsDebugTypeProxy))]
			[DebuggerDisplay("{__DebugDisplay(),nq}")]
			public class DrillthroughStatementMaxRows : Ast.stmt
			{
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				internal readonly Ast.stmt item1;

				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				internal readonly Ast.stmt item2;

				[DebuggerNonUserCode]
				internal DrillthroughStatementMaxRows(Ast.stmt item1, Ast.stmt item2)
					: base(32)
				{
					this.item1 = item1;
					this.item2 = item2;
				}

				[DebuggerNonUserCode]
				[CompilationMapping(SourceConstructFlags.Field, 32, 0)]
				public Ast.stmt Item1
				{
					[DebuggerNonUserCode]
					get { return item1; }
				}

				[DebuggerNonUserCode]
				[CompilationMapping(SourceConstructFlags.Field, 32, 1)]
				public Ast.stmt Item2
				{
					[DebuggerNonUserCode]
					get { return item2; }
				}
			}

			/// <summary>
			/// Three-child case under tag 33; for example, building it from statements a, b and c
			/// gives Item1 = a with mapping (33, 0), Item2 = b with (33, 1) and Item3 = c with (33,
			/// 2).
			/// </summary>
			[Serializable]
			[SpecialName]
			[DebuggerTypeProxy(typeof(stmt.DrillthroughStatementMaxRowsAttributesDebugTypeProxy))]
			[DebuggerDisplay("{__DebugDisplay(),nq}")]
			public class DrillthroughStatementMaxRowsAttributes : Ast.stmt
			{
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				internal readonly Ast.stmt item1;

				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				internal readonly Ast.stmt item2;

				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				internal readonly Ast.stmt item3;

				/// <summary>
				/// The tag passed to the base here must stay equal to the 33 in every
				/// CompilationMapping on this class; changing one without the others makes the two
				/// disagree.
				/// </summary>
				[DebuggerNonUserCode]
				internal DrillthroughStatementMaxRowsAttributes(Ast.stmt item1, Ast.stmt item2, Ast.stmt item3)
					: base(33)
				{
					this.item1 = item1;
					this.item2 = item2;
					this.item3 = item3;
				}

				[DebuggerNonUserCode]
				[CompilationMapping(SourceConstructFlags.Field, 33, 0)]
				public Ast.stmt Item1
				{
					[DebuggerNonUserCode]
					get { return item1; }
				}

				[DebuggerNonUserCode]
				[CompilationMapping(SourceConstructFlags.Field, 33, 1)]
				public Ast.stmt Item2
				{
					[DebuggerNonUserCode]
					get { return item2; }
				}

				[DebuggerNonUserCode]
				[CompilationMapping(SourceConstructFlags.Field, 33, 2)]
				public Ast.stmt Item3
				{
					[DebuggerNonUserCode]
					get { return item3; }
				}
			}

			/// <summary>
			/// Case made of two strings under tag 34, the same shape as tag 25 and tag 37.
			/// </summary>
			[Serializable]
			[SpecialName]
			[DebuggerTypeProxy(typeof(stmt.DropActionDebugTypeProxy))]
			[DebuggerDisplay("{__DebugDisplay(),nq}")]
			public class DropAction : Ast.stmt
			{
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				internal readonly string item1;

				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				internal readonly string item2;

				[DebuggerNonUserCode]
				internal DropAction(string item1, string item2)
					: base(34)
				{
					this.item1 = item1;
					this.item2 = item2;
				}

				[DebuggerNonUserCode]
				[CompilationMapping(SourceConstructFlags.Field, 34, 0)]
				public string Item1
				{
					[DebuggerNonUserCode]
					get { return item1; }
				}

				[DebuggerNonUserCode]
				[CompilationMapping(SourceConstructFlags.Field, 34, 1)]
				public string Item2
				{
					[DebuggerNonUserCode]
					get { return item2; }
				}
			}

			/// <summary>
			/// Mixes two strings with a boolean under tag 35; the flag is a value type, so unlike
			/// the string parts it can never be null.
			/// </summary>
			[Serializable]
			[SpecialName]
			[DebuggerTypeProxy(typeof(stmt.DropCellCalculationDebugTypeProxy))]
			[DebuggerDisplay("{__DebugDisplay(),nq}")]
			public class DropCellCalculation : Ast.stmt
			{
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				internal readonly string item1;

				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				internal readonly string item2;

				/// <summary>
				/// Stored flag read back through Item3; its default when passed false is simply
				/// false, with no third state.
				/// </summary>
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				internal readonly bool item3;

				[DebuggerNonUserCode]
				internal DropCellCalculation(string item1, string item2, bool item3)
					: base(35)
				{
					this.item1 = item1;
					this.item2 = item2;
					this.item3 = item3;
				}

				[DebuggerNonUserCode]
				[CompilationMapping(SourceConstructFlags.Field, 35, 0)]
				public string Item1
				{
					[DebuggerNonUserCode]
					get { return item1; }
				}

				[DebuggerNonUserCode]
				[CompilationMapping(SourceConstructFlags.Field, 35, 1)]
				public string Item2
				{
					[DebuggerNonUserCode]
					get { return item2; }
				}

				[DebuggerNonUserCode]
				[CompilationMapping(SourceConstructFlags.Field, 35, 2)]
				public bool Item3
				{
					[DebuggerNonUserCode]
					get { return item3; }
				}
			}

			/// <summary>
			/// Holds two child statements plus a boolean under tag 36, combining nested nodes with
			/// a flag in one case.
			/// </summary>
			[Serializable]
			[SpecialName]
			[DebuggerTypeProxy(typeof(stmt.DropDimensionDebugTypeProxy))]
			[DebuggerDisplay("{__DebugDisplay(),nq}")]
			public class DropDimension : Ast.stmt
			{
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				internal readonly Ast.stmt item1;

				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				internal readonly Ast.stmt item2;

				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				internal readonly bool item3;

				/// <summary>
				/// Fields are assigned in parameter order, so callers must pass the two statements
				/// before the flag.
				/// </summary>
				[DebuggerNonUserCode]
				internal DropDimension(Ast.stmt item1, Ast.stmt item2, bool item3)
					: base(36)
				{
					this.item1 = item1;
					this.item2 = item2;
					this.item3 = item3;
				}

				[DebuggerNonUserCode]
				[CompilationMapping(SourceConstructFlags.Field, 36, 0)]
				public Ast.stmt Item1
				{
					[DebuggerNonUserCode]
					get { return item1; }
				}

				[DebuggerNonUserCode]
				[CompilationMapping(SourceConstructFlags.Field, 36, 1)]
				public Ast.stmt Item2
				{
					[DebuggerNonUserCode]
					get { return item2; }
				}

				[DebuggerNonUserCode]
				[CompilationMapping(SourceConstructFlags.Field, 36, 2)]
				public bool Item3
				{
					[DebuggerNonUserCode]
					get { return item3; }
				}
			}

			/// <summary>
			/// Last case in this part, tag 37, again two strings; Item1 maps to (37, 0) and Item2
			/// to (37, 1).
			/// </summary>
			[Serializable]
			[SpecialName]
			[DebuggerTypeProxy(typeof(stmt.DropKpiDebugTypeProxy))]
			[DebuggerDisplay("{__DebugDisplay(),nq}")]
			public class DropKpi : Ast.stmt
			{
				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				internal readonly string item1;

				[DebuggerBrowsable(DebuggerBrowsableState.Never)]
				internal readonly string item2;

				/// <summary>
				/// Like the other constructors, it stores its arguments unchecked, so an empty or
				/// null string reaches Item1 or Item2 as is.
				/// </summary>
				[DebuggerNonUserCode]
				internal DropKpi(string item1, string item2)
					: base(37)
				{
					this.item1 = item1;
					this.item2 = item2;
				}

				[DebuggerNonUserCode]
				[CompilationMapping(SourceConstructFlags.Field, 37, 0)]
				public string Item1
				{
					[DebuggerNonUserCode]
					get { return item1; }
				}

				[DebuggerNonUserCode]
				[CompilationMapping(SourceConstructFlags.Field, 37, 1)]
				public string Item2
				{
					[DebuggerNonUserCode]
					get { return item2; }
				}
			}
		}
	}
}
