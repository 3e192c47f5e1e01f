/*
 * Lets a debugger show the contents of individual cases of the stmt union. Each nested class keeps
 * one case instance in a field that the debugger is told never to browse, and exposes that
 * instance's fields through read-only Item or ItemN properties. Every getter reads straight from
 * the wrapped object's item fields, so the display reflects those fields at the moment they are
 * read. The CompilationMapping attributes pair a union case number with a field position, for
 * example 34 with positions 0 and 1 for the two strings of DropAction. DebuggerNonUserCode on each
 * member keeps the debugger from stepping into these accessors.
 */
namespace Pelvazo.Mdx.Parser
{
    using System;
    using System.Collections;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using Microsoft.FSharp.Core;
    using Microsoft.FSharp.Collections;

    public static partial class Ast
    {
        public abstract partial class stmt : IEquatable<stmt>, IStructuralEquatable, IComparable<stmt>, IComparable, IStructuralComparable
        {
            internal partial class DimensionDebugTypeProxy
            {
                /// <summary>
                /// Case 28 carries six stmt fields, so its properties use positions 0 through 5 in
                /// order. Item1 maps to position 0 because the ItemN numbering starts at 1 while
                /// the mapping index starts at 0.
                /// </summary>
                [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 28, 0)]
                public stmt Item1 { [DebuggerNonUserCode] get { return _obj.item1; } }

                /// <summary>
                /// Second field of case 28; like its siblings it reads _obj.item2 on every access
                /// instead of keeping a copy in the proxy.
                /// </summary>
                [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 28, 1)]
                public stmt Item2 { [DebuggerNonUserCode] get { return _obj.item2; } }

                [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 28, 2)]
                public stmt Item3 { [DebuggerNonUserCode] get { return _obj.item3; } }

                [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 28, 3)]
                public stmt Item4 { [DebuggerNonUserCode] get { return _obj.item4; } }

                [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 28, 4)]
                public stmt Item5 { [DebuggerNonUserCode] get { return _obj.item5; } }

                /// <summary>
                /// Last of the six fields, at position 5; adding or removing a field in the case
                /// would shift these positions and the property count together.
                /// </summary>
                [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 28, 5)]
                public stmt Item6 { [DebuggerNonUserCode] get { return _obj.item6; } }
            }

            /// <summary>
            /// Wraps case 29, whose single field is exposed as plain Item instead of Item1. Here,
            /// as in the other single-field wrappers, the property name drops the number.
            /// </summary>
            [SpecialName]
            internal class DimensionPropertyListDebugTypeProxy
            {
                /// <summary>
                /// Hidden from the debugger's member list, so the view shows only the Item property
                /// and not the wrapped object twice.
                /// </summary>
                [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
                internal DimensionPropertyList _obj;

                /// <summary>
                /// Stores the argument without a null check. A null obj is accepted here, but
                /// reading Item afterwards would then throw NullReferenceException.
                /// </summary>
                [DebuggerNonUserCode]
                public DimensionPropertyListDebugTypeProxy(DimensionPropertyList obj) { _obj = obj; }

                /// <summary>
                /// Position 0 of case 29, the only field this case exposes.
                /// </summary>
                [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 29, 0)]
                public stmt Item { [DebuggerNonUserCode] get { return _obj.item; } }
            }

            /// <summary>
            /// Wraps case 30, again a case with one stmt field shown as Item.
            /// </summary>
            [SpecialName]
            internal class DrillthroughStatementDebugTypeProxy
            {
                [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
                internal DrillthroughStatement _obj;

                [DebuggerNonUserCode]
                public DrillthroughStatementDebugTypeProxy(DrillthroughStatement obj) { _obj = obj; }

                /// <summary>
                /// Returns the child node held by the wrapped case, which the debugger can then
                /// expand with its own view.
                /// </summary>
                [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 30, 0)]
                public stmt Item { [DebuggerNonUserCode] get { return _obj.item; } }
            }

            /// <summary>
            /// Wraps case 31, which holds two stmt fields mapped to positions 0 and 1.
            /// </summary>
            [SpecialName]
            internal class DrillthroughStatementAttributesDebugTypeProxy
            {
                [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
                internal DrillthroughStatementAttributes _obj;

                [DebuggerNonUserCode]
                public DrillthroughStatementAttributesDebugTypeProxy(DrillthroughStatementAttributes obj) { _obj = obj; }

                /// <summary>
                /// Position 0 of case 31; the property order here follows the mapping index, not
                /// the alphabetical order a debugger might use.
                /// </summary>
                [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 31, 0)]
                public stmt Item1 { [DebuggerNonUserCode] get { return _obj.item1; } }

                [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 31, 1)]
                public stmt Item2 { [DebuggerNonUserCode] get { return _obj.item2; } }
            }

            /// <summary>
            /// Wraps case 32, which also has two stmt fields.
            /// </summary>
            [SpecialName]
            internal class DrillthroughStatementMaxRowsDebugTypeProxy
            {
                [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
                internal DrillthroughStatementMaxRows _obj;

                [DebuggerNonUserCode]
                public DrillthroughStatementMaxRowsDebugTypeProxy(DrillthroughStatementMaxRows obj) { _obj = obj; }

                /// <summary>
                /// Both properties of this wrapper return stmt, so each one can itself be expanded
                /// into a further node in the debugger.
                /// </summary>
                [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 32, 0)]
                public stmt Item1 { [DebuggerNonUserCode] get { return _obj.item1; } }

                [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 32, 1)]
                public stmt Item2 { [DebuggerNonUserCode] get { return _obj.item2; } }
            }

            /// <summary>
            /// Wraps case 33, whose three stmt fields take positions 0, 1 and 2.
            /// </summary>
            [SpecialName]
            internal class DrillthroughStatementMaxRowsAttributesDebugTypeProxy
            {
                [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
                internal DrillthroughStatementMaxRowsAttributes _obj;

                [DebuggerNonUserCode]
                public DrillthroughStatementMaxRowsAttributesDebugTypeProxy(DrillthroughStatementMaxRowsAttributes obj) { _obj = obj; }

                /// <summary>
                /// First of the three fields of case 33; the number 33 ties all three properties to
                /// the same case.
                /// </summary>
                [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 33, 0)]
                public stmt Item1 { [DebuggerNonUserCode] get { return _obj.item1; } }

                [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 33, 1)]
                public stmt Item2 { [DebuggerNonUserCode] get { return _obj.item2; } }

                /// <summary>
                /// Position 2 is the last field of case 33, so any fourth field would need position
                /// 3.
                /// </summary>
                [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 33, 2)]
                public stmt Item3 { [DebuggerNonUserCode] get { return _obj.item3; } }
            }

            /// <summary>
            /// Wraps case 34, whose two fields are strings instead of stmt nodes, so the debugger
            /// shows them as text values rather than expandable children.
            /// </summary>
            [SpecialName]
            internal class DropActionDebugTypeProxy
            {
                [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
                internal DropAction _obj;

                [DebuggerNonUserCode]
                public DropActionDebugTypeProxy(DropAction obj) { _obj = obj; }

                /// <summary>
                /// Field 0 of case 34, returned as the string held by the wrapped object, which may
                /// be null if the case was built with null.
                /// </summary>
                [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 34, 0)]
                public string Item1 { [DebuggerNonUserCode] get { return _obj.item1; } }

                [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 34, 1)]
                public string Item2 { [DebuggerNonUserCode] get { return _obj.item2; } }
            }

            /// <summary>
            /// Wraps case 35, which mixes two strings with a bool flag.
            /// </summary>
            [SpecialName]
            internal class DropCellCalculationDebugTypeProxy
            {
                [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
                internal DropCellCalculation _obj;

                [DebuggerNonUserCode]
                public DropCellCalculationDebugTypeProxy(DropCellCalculation obj) { _obj = obj; }

                [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 35, 0)]
                public string Item1 { [DebuggerNonUserCode] get { return _obj.item1; } }

                [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 35, 1)]
                public string Item2 { [DebuggerNonUserCode] get { return _obj.item2; } }

                /// <summary>
                /// The only value-typed field in case 35; the getter returns a bool copy of item3,
                /// so its debugger display is true or false, never null.
                /// </summary>
                [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 35, 2)]
                public bool Item3 { [DebuggerNonUserCode] get { return _obj.item3; } }
            }

            /// <summary>
            /// Wraps case 36, which pairs two stmt fields with a bool at position 2.
            /// </summary>
            [SpecialName]
            internal class DropDimensionDebugTypeProxy
            {
                [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
                internal DropDimension _obj;

                [DebuggerNonUserCode]
                public DropDimensionDebugTypeProxy(DropDimension obj) { _obj = obj; }

                [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 36, 0)]
                public stmt Item1 { [DebuggerNonUserCode] get { return _obj.item1; } }

                [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 36, 1)]
                public stmt Item2 { [DebuggerNonUserCode] get { return _obj.item2; } }

                /// <summary>
                /// The bool at position 2 of case 36, read from item3 of the wrapped case.
                /// </summary>
                [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 36, 2)]
                public bool Item3 { [DebuggerNonUserCode] get { return _obj.item3; } }
            }

            /// <summary>
            /// Wraps case 37, which has two string fields at positions 0 and 1.
            /// </summary>
            [SpecialName]
            internal class DropKpiDebugTypeProxy
            {
                [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
                internal DropKpi _obj;

                [DebuggerNonUserCode]
                public DropKpiDebugTypeProxy(DropKpi obj) { _obj = obj; }

                [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 37, 0)]
                public string Item1 { [DebuggerNonUserCode] get { return _obj.item1; } }

                [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 37, 1)]
                public string Item2 { [DebuggerNonUserCode] get { return _obj.item2; } }
            }

            /// <summary>
            /// Wraps case 38, one of the single-field cases shown through Item.
            /// </summary>
            [SpecialName]
            internal class DropMemberDebugTypeProxy
            {
                [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
                internal DropMember _obj;

                [DebuggerNonUserCode]
                public DropMemberDebugTypeProxy(DropMember obj) { _obj = obj; }

                /// <summary>
                /// Position 0 of case 38; the getter dereferences _obj, so it depends on the
                /// constructor having received a non-null case.
                /// </summary>
                [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 38, 0)]
                public stmt Item { [DebuggerNonUserCode] get { return _obj.item; } }
            }

            /// <summary>
            /// Wraps case 39, another case with a single stmt field.
            /// </summary>
            [SpecialName]
            internal class DropSetDebugTypeProxy
            {
                [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
                internal DropSet _obj;

                [DebuggerNonUserCode]
                public DropSetDebugTypeProxy(DropSet obj) { _obj = obj; }

                [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 39, 0)]
                public stmt Item { [DebuggerNonUserCode] get { return _obj.item; } }
            }

            /// <summary>
            /// Wraps case 40, holding one stmt field.
            /// </summary>
            [SpecialName]
            internal class DropSubcubeDebugTypeProxy
            {
                [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
                internal DropSubcube _obj;

                [DebuggerNonUserCode]
                public DropSubcubeDebugTypeProxy(DropSubcube obj) { _obj = obj; }

                [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 40, 0)]
                public stmt Item { [DebuggerNonUserCode] get { return _obj.item; } }
            }

            /// <summary>
            /// Wraps case 41, whose one field is the stmt node stored by that case.
            /// </summary>
            [SpecialName]
            internal class ElseStmtDebugTypeProxy
            {
                [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
                internal ElseStmt _obj;

                [DebuggerNonUserCode]
                public ElseStmtDebugTypeProxy(ElseStmt obj) { _obj = obj; }

                [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 41, 0)]
                public stmt Item { [DebuggerNonUserCode] get { return _obj.item; } }
            }

            /// <summary>
            /// Wraps case 42, which combines a string at position 0 with a stmt at position 1.
            /// </summary>
            [SpecialName]
            internal class ExternalFunctionIdentifierDebugTypeProxy
            {
                [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
                internal ExternalFunctionIdentifier _obj;

                [DebuggerNonUserCode]
                public ExternalFunctionIdentifierDebugTypeProxy(ExternalFunctionIdentifier obj) { _obj = obj; }

                /// <summary>
                /// Field 0 of case 42 is text, so it shows inline in the debugger while Item2 can
                /// be expanded.
                /// </summary>
                [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 42, 0)]
                public string Item1 { [DebuggerNonUserCode] get { return _obj.item1; } }

                /// <summary>
                /// Field 1 of case 42, a child stmt node.
                /// </summary>
                [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 42, 1)]
                public stmt Item2 { [DebuggerNonUserCode] get { return _obj.item2; } }
            }

            /// <summary>
            /// Wraps case 43, which carries one stmt field.
            /// </summary>
            [SpecialName]
            internal class FreezeDebugTypeProxy
            {
                [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
                internal Freeze _obj;

                [DebuggerNonUserCode]
                public FreezeDebugTypeProxy(Freeze obj) { _obj = obj; }

                [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 43, 0)]
                public stmt Item { [DebuggerNonUserCode] get { return _obj.item; } }
            }

            /// <summary>
            /// Wraps case 44, whose three stmt fields map to positions 0, 1 and 2.
            /// </summary>
            [SpecialName]
            internal class FromSubcubeDebugTypeProxy
            {
                [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
                internal FromSubcube _obj;

                [DebuggerNonUserCode]
                public FromSubcubeDebugTypeProxy(FromSubcube obj) { _obj = obj; }

                /// <summary>
                /// First of the three nodes of case 44, read live from item1.
                /// </summary>
                [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 44, 0)]
                public stmt Item1 { [DebuggerNonUserCode] get { return _obj.item1; } }

                [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 44, 1)]
                public stmt Item2 { [DebuggerNonUserCode] get { return _obj.item2; } }

                [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 44, 2)]
                public stmt Item3 { [DebuggerNonUserCode] get { return _obj.item3; } }
            }

            /// <summary>
            /// Wraps case 45, which holds a stmt followed by an F# list of stmt nodes.
            /// </summary>
            [SpecialName]
            internal class FunctionDebugTypeProxy
            {
                [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
                internal Function _obj;

                [DebuggerNonUserCode]
                public FunctionDebugTypeProxy(Function obj) { _obj = obj; }

                [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 45, 0)]
                public stmt Item1 { [DebuggerNonUserCode] get { return _obj.item1; } }

                /// <summary>
                /// Returns the FSharpList itself, not a copy of its elements. An empty list is a
                /// valid value, not null, so an empty argument list shows as zero elements.
                /// </summary>
                [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 45, 1)]
                public FSharpList<stmt> Item2 { [DebuggerNonUserCode] get { return _obj.item2; } }
            }

            /// <summary>
            /// Wraps case 46, whose single field is a string.
            /// </summary>
            [SpecialName]
            internal class AttributeElementDebugTypeProxy
            {
                [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
                internal AttributeElement _obj;

                [DebuggerNonUserCode]
                public AttributeElementDebugTypeProxy(AttributeElement obj) { _obj = obj; }

                /// <summary>
                /// Position 0 of case 46, returned as the string held by the wrapped case.
                /// </summary>
                [DebuggerNonUserCode, CompilationMapping(SourceConstructFlags.Field, 46, 0)]
                public string Item { [DebuggerNonUserCode] get { return _obj.item; } }
            }

            [SpecialName]
            internal partial class FunctionNoParamatersDebugTypeProxy
            {
                /// <summary>
                /// Holds the FunctionNoParamaters instance this wrapper was built for, kept out of
                /// the debugger's member list like the other _obj fields.
                /// </summary>
                [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
                internal FunctionNoParamaters _obj;

                /// <summary>
                /// Stores the case without validation, matching the other constructors; whatever
                /// properties read _obj will fail on a null argument.
                /// </summary>
                [DebuggerNonUserCode]
                public FunctionNoParamatersDebugTypeProxy(FunctionNoParamaters obj) { _obj = obj; }
            }
        }
    }
}
