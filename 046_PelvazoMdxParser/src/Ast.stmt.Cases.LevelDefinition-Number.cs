/*
 * Defines a run of cases of the stmt syntax tree, from one accessor of LevelDefinition through
 * Number. Each case is a subclass of stmt. Its internal constructor takes child nodes, lists of
 * nodes, a flag, a string or a unit value, stores them in readonly fields and passes a fixed
 * integer tag to the base constructor. The tags run from 54 for List to 69 for Number, and each
 * property's CompilationMapping attribute repeats that tag with the field's zero-based position.
 * Nodes are never changed after construction, so a tree is built bottom-up: children and
 * FSharpList collections must exist before the parent that holds them.
 */
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Pelvazo.Mdx.Parser
{
	public static partial class Ast
	{
		public abstract partial class stmt : global::System.IEquatable<Ast.stmt>, global::System.Collections.IStructuralEquatable, global::System.IComparable<Ast.stmt>, global::System.IComparable, global::System.Collections.IStructuralComparable
		{
			public partial class LevelDefinition : Ast.stmt
			{
				/// <summary>
				/// Exposes the fourth field of the LevelDefinition case. In the mapping attribute,
				/// 53 is that case's tag and 3 is the field's zero-based position, so renumbering
				/// either would misdescribe the field to F# reflection.
				/// </summary>
				[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 53, 3)]
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				public Ast.stmt Item4 {
					// DebuggerNonUserCode lets a debugger running with Just My Code step over this
					// getter instead of into it; every accessor below carries the same mark for
					// the same reason.
					[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
					get {
						// Returns the node reference held in the field without checking it, so
						// whatever the case was built with, null included, comes back unchanged.
						return this.item4;
					}
				}
			}

			/// <summary>
			/// The List case wraps one FSharpList of child statements under tag 54. No rule on
			/// length is enforced, so an empty list is accepted as readily as a long one.
			/// Serializable permits formatter-based serialization of the node and its fields.
			/// DebuggerDisplay with the nq specifier shows the string returned by __DebugDisplay
			/// without surrounding quotes.
			/// </summary>
			[global::System.Serializable]
			[global::System.Diagnostics.DebuggerTypeProxyAttribute(typeof(Ast.stmt.ListDebugTypeProxy))]

			[global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
			[global::System.Runtime.CompilerServices.SpecialName]
			public class List : Ast.stmt
			{
				/// <summary>
				/// Hiding the backing field keeps debugger windows showing only the Item property
				/// and the proxy view. The field being readonly, together with FSharpList being
				/// immutable, keeps the list fixed once the node exists.
				/// </summary>
				[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
				internal readonly FSharpList<Ast.stmt> item;

				/// <summary>
				/// Internal, so only code inside this assembly can create a List node. The 54
				/// passed to the base must equal the 54 in the property's mapping attribute, or the
				/// case tag and the field metadata disagree.
				/// </summary>
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				internal List(FSharpList<Ast.stmt> item) : base(54)
				{
					// No null check is made; the argument is stored exactly as given and later
					// returned by Item.
					this.item = item;
				}

				/// <summary>
				/// Cases with one field name it Item, and cases with several use Item1, Item2 and
				/// so on. The second number, 0 here, is that field's position within case 54.
				/// </summary>
				[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 54, 0)]
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				public FSharpList<Ast.stmt> Item {
					[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
					get {
						return this.item;
					}
				}
			}

			/// <summary>
			/// Measure holds a single child statement under tag 55: one node, where List holds a
			/// sequence.
			/// </summary>
			[global::System.Serializable]
			[global::System.Diagnostics.DebuggerTypeProxyAttribute(typeof(Ast.stmt.MeasureDebugTypeProxy))]

			[global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
			[global::System.Runtime.CompilerServices.SpecialName]
			public class Measure : Ast.stmt
			{
				[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
				internal readonly Ast.stmt item;

				/// <summary>
				/// Tag 55 passed here pairs with the 55 in the Item mapping attribute below; the
				/// two must change together.
				/// </summary>
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				internal Measure(Ast.stmt item) : base(55)
				{
					this.item = item;
				}

				[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 55, 0)]
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				public Ast.stmt Item {
					[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
					get {
						return this.item;
					}
				}
			}

			/// <summary>
			/// MeasureAsString carries two child nodes under tag 56. Their order matters: Item1
			/// maps to position 0 and Item2 to position 1, so swapping the constructor arguments
			/// swaps what the properties return.
			/// </summary>
			[global::System.Serializable]
			[global::System.Diagnostics.DebuggerTypeProxyAttribute(typeof(Ast.stmt.MeasureAsStringDebugTypeProxy))]

			[global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
			[global::System.Runtime.CompilerServices.SpecialName]
			public class MeasureAsString : Ast.stmt
			{
				[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
				internal readonly Ast.stmt item1;
				[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
				internal readonly Ast.stmt item2;

				/// <summary>
				/// Arguments are stored in parameter order, item1 then item2, matching field
				/// positions 0 and 1 of case 56.
				/// </summary>
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				internal MeasureAsString(Ast.stmt item1, Ast.stmt item2) : base(56)
				{
					this.item1 = item1;
					this.item2 = item2;
				}

				[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 56, 0)]
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				public Ast.stmt Item1 {
					[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
					get {
						return this.item1;
					}
				}
				/// <summary>
				/// Position 1 of case 56, the second of the two stored nodes.
				/// </summary>
				[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 56, 1)]
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				public Ast.stmt Item2 {
					[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
					get {
						return this.item2;
					}
				}
			}

			/// <summary>
			/// MeasureHidden has the same shape as Measure, one child node, but tag 57. Only the
			/// tag tells the two apart, so code that must treat them differently has to test the
			/// case type rather than the data it holds.
			/// </summary>
			[global::System.Serializable]
			[global::System.Diagnostics.DebuggerTypeProxyAttribute(typeof(Ast.stmt.MeasureHiddenDebugTypeProxy))]

			[global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
			[global::System.Runtime.CompilerServices.SpecialName]
			public class MeasureHidden : Ast.stmt
			{
				[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
				internal readonly Ast.stmt item;

				/// <summary>
				/// Passing 57 rather than 55 is the only difference in construction from Measure.
				/// </summary>
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				internal MeasureHidden(Ast.stmt item) : base(57)
				{
					this.item = item;
				}

				[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 57, 0)]
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				public Ast.stmt Item {
					[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
					get {
						return this.item;
					}
				}
			}

			/// <summary>
			/// MeasureHiddenAsString mirrors MeasureAsString, with two child nodes, but uses tag
			/// 58. As with the Measure pair, the case itself and not the field layout distinguishes
			/// them.
			/// </summary>
			[global::System.Serializable]
			[global::System.Diagnostics.DebuggerTypeProxyAttribute(typeof(Ast.stmt.MeasureHiddenAsStringDebugTypeProxy))]

			[global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
			[global::System.Runtime.CompilerServices.SpecialName]
			public class MeasureHiddenAsString : Ast.stmt
			{
				[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
				internal readonly Ast.stmt item1;
				[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
				internal readonly Ast.stmt item2;

				/// <summary>
				/// item1 and item2 land at positions 0 and 1 of case 58, matching the two mapping
				/// attributes below.
				/// </summary>
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				internal MeasureHiddenAsString(Ast.stmt item1, Ast.stmt item2) : base(58)
				{
					this.item1 = item1;
					this.item2 = item2;
				}

				[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 58, 0)]
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				public Ast.stmt Item1 {
					[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
					get {
						return this.item1;
					}
				}
				[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 58, 1)]
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				public Ast.stmt Item2 {
					[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
					get {
						return this.item2;
					}
				}
			}

			/// <summary>
			/// MemberDefinition wraps one child node under tag 59. Its layout is identical to
			/// Measure and MemberFunction2, so only the tag separates them.
			/// </summary>
			[global::System.Serializable]
			[global::System.Diagnostics.DebuggerTypeProxyAttribute(typeof(Ast.stmt.MemberDefinitionDebugTypeProxy))]

			[global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
			[global::System.Runtime.CompilerServices.SpecialName]
			public class MemberDefinition : Ast.stmt
			{
				[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
				internal readonly Ast.stmt item;

				/// <summary>
				/// Tag 59 here and in the mapping attribute must stay equal.
				/// </summary>
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				internal MemberDefinition(Ast.stmt item) : base(59)
				{
					this.item = item;
				}

				[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 59, 0)]
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				public Ast.stmt Item {
					[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
					get {
						return this.item;
					}
				}
			}

			/// <summary>
			/// MemberExpression holds an FSharpList of nodes under tag 60, the same layout as List
			/// and MemberList. An empty list is stored without complaint, and each element is
			/// itself a full stmt subtree.
			/// </summary>
			[global::System.Serializable]
			[global::System.Diagnostics.DebuggerTypeProxyAttribute(typeof(Ast.stmt.MemberExpressionDebugTypeProxy))]

			[global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
			[global::System.Runtime.CompilerServices.SpecialName]
			public class MemberExpression : Ast.stmt
			{
				[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
				internal readonly FSharpList<Ast.stmt> item;

				/// <summary>
				/// The list reference is kept as given; since FSharpList is immutable, later list
				/// operations elsewhere produce new lists and leave this one unchanged.
				/// </summary>
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				internal MemberExpression(FSharpList<Ast.stmt> item) : base(60)
				{
					this.item = item;
				}

				[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 60, 0)]
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				public FSharpList<Ast.stmt> Item {
					[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
					get {
						return this.item;
					}
				}
			}

			/// <summary>
			/// MemberFunction pairs two child nodes under tag 61, exposed as Item1 and Item2 in
			/// constructor order.
			/// </summary>
			[global::System.Serializable]
			[global::System.Diagnostics.DebuggerTypeProxyAttribute(typeof(Ast.stmt.MemberFunctionDebugTypeProxy))]

			[global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
			[global::System.Runtime.CompilerServices.SpecialName]
			public class MemberFunction : Ast.stmt
			{
				[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
				internal readonly Ast.stmt item1;
				[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
				internal readonly Ast.stmt item2;

				/// <summary>
				/// Tag 61; the first argument becomes position 0 and the second position 1.
				/// </summary>
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				internal MemberFunction(Ast.stmt item1, Ast.stmt item2) : base(61)
				{
					this.item1 = item1;
					this.item2 = item2;
				}

				[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 61, 0)]
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				public Ast.stmt Item1 {
					[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
					get {
						return this.item1;
					}
				}
				[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 61, 1)]
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				public Ast.stmt Item2 {
					[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
					get {
						return this.item2;
					}
				}
			}

			/// <summary>
			/// MemberFunction2 stores a single child node under tag 62, one field fewer than
			/// MemberFunction.
			/// </summary>
			[global::System.Serializable]
			[global::System.Diagnostics.DebuggerTypeProxyAttribute(typeof(Ast.stmt.MemberFunction2DebugTypeProxy))]

			[global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
			[global::System.Runtime.CompilerServices.SpecialName]
			public class MemberFunction2 : Ast.stmt
			{
				[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
				internal readonly Ast.stmt item;

				/// <summary>
				/// Tag 62 must match the mapping attribute on Item.
				/// </summary>
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				internal MemberFunction2(Ast.stmt item) : base(62)
				{
					this.item = item;
				}

				[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 62, 0)]
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				public Ast.stmt Item {
					[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
					get {
						return this.item;
					}
				}
			}

			/// <summary>
			/// MemberFunctionBrackets combines two single nodes with a list under tag 63. For
			/// example, building it from nodes a and b and a two-element list of c and d gives
			/// Item1 = a, Item2 = b and Item3 holding c then d, at positions 0, 1 and 2.
			/// </summary>
			[global::System.Serializable]
			[global::System.Diagnostics.DebuggerTypeProxyAttribute(typeof(Ast.stmt.MemberFunctionBracketsDebugTypeProxy))]

			[global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
			[global::System.Runtime.CompilerServices.SpecialName]
			public class MemberFunctionBrackets : Ast.stmt
			{
				[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
				internal readonly Ast.stmt item1;
				[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
				internal readonly Ast.stmt item2;
				/// <summary>
				/// The third field is a list, while the first two are single nodes; Item3 can
				/// therefore hold zero or more children.
				/// </summary>
				[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
				internal readonly FSharpList<Ast.stmt> item3;

				/// <summary>
				/// Arguments are stored in order, item1, item2, then item3, which fixes the meaning
				/// of positions 0 to 2 of case 63.
				/// </summary>
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				internal MemberFunctionBrackets(Ast.stmt item1, Ast.stmt item2, FSharpList<Ast.stmt> item3) : base(63)
				{
					this.item1 = item1;
					this.item2 = item2;
					this.item3 = item3;
				}

				[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 63, 0)]
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				public Ast.stmt Item1 {
					[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
					get {
						return this.item1;
					}
				}
				[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 63, 1)]
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				public Ast.stmt Item2 {
					[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
					get {
						return this.item2;
					}
				}
				/// <summary>
				/// Position 2 of case 63, the list field, last in constructor order.
				/// </summary>
				[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 63, 2)]
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				public FSharpList<Ast.stmt> Item3 {
					[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
					get {
						return this.item3;
					}
				}
			}

			/// <summary>
			/// MemberFunctionBrackets2 keeps one node and one list under tag 64, one node fewer
			/// than MemberFunctionBrackets.
			/// </summary>
			[global::System.Serializable]
			[global::System.Diagnostics.DebuggerTypeProxyAttribute(typeof(Ast.stmt.MemberFunctionBrackets2DebugTypeProxy))]

			[global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
			[global::System.Runtime.CompilerServices.SpecialName]
			public class MemberFunctionBrackets2 : Ast.stmt
			{
				[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
				internal readonly Ast.stmt item1;
				[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
				internal readonly FSharpList<Ast.stmt> item2;

				/// <summary>
				/// Tag 64; the node goes to position 0 and the list to position 1.
				/// </summary>
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				internal MemberFunctionBrackets2(Ast.stmt item1, FSharpList<Ast.stmt> item2) : base(64)
				{
					this.item1 = item1;
					this.item2 = item2;
				}

				[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 64, 0)]
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				public Ast.stmt Item1 {
					[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
					get {
						return this.item1;
					}
				}
				[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 64, 1)]
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				public FSharpList<Ast.stmt> Item2 {
					[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
					get {
						return this.item2;
					}
				}
			}

			/// <summary>
			/// MemberList is the third list-only case, after List and MemberExpression, here with
			/// tag 65.
			/// </summary>
			[global::System.Serializable]
			[global::System.Diagnostics.DebuggerTypeProxyAttribute(typeof(Ast.stmt.MemberListDebugTypeProxy))]

			[global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
			[global::System.Runtime.CompilerServices.SpecialName]
			public class MemberList : Ast.stmt
			{
				[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
				internal readonly FSharpList<Ast.stmt> item;

				/// <summary>
				/// Tag 65 must equal the value in the Item mapping attribute below.
				/// </summary>
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				internal MemberList(FSharpList<Ast.stmt> item) : base(65)
				{
					this.item = item;
				}

				[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 65, 0)]
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				public FSharpList<Ast.stmt> Item {
					[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
					get {
						return this.item;
					}
				}
			}
			/// <summary>
			/// MoveDimension holds three child nodes and a flag under tag 66, the only case here
			/// that stores a bool.
			/// </summary>
			[global::System.Serializable]
			[global::System.Diagnostics.DebuggerTypeProxyAttribute(typeof(Ast.stmt.MoveDimensionDebugTypeProxy))]

			[global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
			[global::System.Runtime.CompilerServices.SpecialName]
			public class MoveDimension : Ast.stmt
			{
				[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
				internal readonly Ast.stmt item1;
				[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
				internal readonly Ast.stmt item2;
				[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
				internal readonly Ast.stmt item3;
				/// <summary>
				/// As a bool value type this field can never be null; construction decides whether
				/// it is true or false, and it cannot change afterwards.
				/// </summary>
				[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
				internal readonly bool item4;

				/// <summary>
				/// The four arguments are stored in order at positions 0 to 3 of case 66. The three
				/// nodes are not checked for null; the flag always has a definite value.
				/// </summary>
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				internal MoveDimension(Ast.stmt item1, Ast.stmt item2, Ast.stmt item3, bool item4) : base(66)
				{
					this.item1 = item1;
					this.item2 = item2;
					this.item3 = item3;
					this.item4 = item4;
				}

				[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 66, 0)]
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				public Ast.stmt Item1 {
					[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
					get {
						return this.item1;
					}
				}
				[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 66, 1)]
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				public Ast.stmt Item2 {
					[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
					get {
						return this.item2;
					}
				}
				[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 66, 2)]
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				public Ast.stmt Item3 {
					[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
					get {
						return this.item3;
					}
				}
				/// <summary>
				/// Position 3 of case 66, the last field and the only non-reference one.
				/// </summary>
				[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 66, 3)]
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				public bool Item4 {
					[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
					get {
						return this.item4;
					}
				}
			}

			/// <summary>
			/// NonEmptyClause wraps one child node under tag 67.
			/// </summary>
			[global::System.Serializable]
			[global::System.Diagnostics.DebuggerTypeProxyAttribute(typeof(Ast.stmt.NonEmptyClauseDebugTypeProxy))]

			[global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
			[global::System.Runtime.CompilerServices.SpecialName]
			public class NonEmptyClause : Ast.stmt
			{
				[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
				internal readonly Ast.stmt item;

				/// <summary>
				/// Tag 67 pairs with the mapping attribute on Item.
				/// </summary>
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				internal NonEmptyClause(Ast.stmt item) : base(67)
				{
					this.item = item;
				}

				[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 67, 0)]
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				public Ast.stmt Item {
					[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
					get {
						return this.item;
					}
				}
			}

			/// <summary>
			/// Null is the case with tag 68 and holds only a Unit value. In practice the tag alone
			/// marks it.
			/// </summary>
			[global::System.Serializable]
			[global::System.Diagnostics.DebuggerTypeProxyAttribute(typeof(Ast.stmt.NullDebugTypeProxy))]

			[global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
			[global::System.Runtime.CompilerServices.SpecialName]
			public class Null : Ast.stmt
			{
				/// <summary>
				/// Unit carries no information. F# represents its single value as a null reference,
				/// so a null here is the expected state, not a missing value.
				/// </summary>
				[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
				internal readonly global::Microsoft.FSharp.Core.Unit item;

				/// <summary>
				/// Takes the unit value only so the case keeps the one-field layout that the Item
				/// property and its mapping attribute describe.
				/// </summary>
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				internal Null(global::Microsoft.FSharp.Core.Unit item) : base(68)
				{
					this.item = item;
				}

				[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 68, 0)]
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				public global::Microsoft.FSharp.Core.Unit Item {
					[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
					get {
						return this.item;
					}
				}
			}

			/// <summary>
			/// Number holds one string under tag 69, the highest tag in this run.
			/// </summary>
			[global::System.Serializable]
			[global::System.Diagnostics.DebuggerTypeProxyAttribute(typeof(Ast.stmt.NumberDebugTypeProxy))]

			[global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
			[global::System.Runtime.CompilerServices.SpecialName]
			public class Number : Ast.stmt
			{
				/// <summary>
				/// Stores the number's text rather than a parsed value. Nothing here converts or
				/// checks it, so "007" and "7" are kept as two different strings.
				/// </summary>
				[global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
				internal readonly string item;

				/// <summary>
				/// The string is stored as given: no trimming, parsing or null check takes place.
				/// </summary>
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				internal Number(string item) : base(69)
				{
					this.item = item;
				}

				/// <summary>
				/// Position 0 of case 69; readers that need a numeric value must parse Item
				/// themselves.
				/// </summary>
				[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 69, 0)]
				[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
				public string Item {
					[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
					get {
						return this.item;
					}
				}
			}
		}
	}
}
