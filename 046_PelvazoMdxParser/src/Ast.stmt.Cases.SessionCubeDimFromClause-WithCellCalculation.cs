/*
 * Defines statement-tree node types for the MDX parser. Each is a subclass of Ast.stmt that
 * carries one to four read-only payload values and is identified by a case number from 84 to 96.
 * The nodes nest: most payloads are other Ast.stmt values or F# lists of them, so a parsed clause
 * becomes a tree whose leaves are strings or bools. The constructors in this file are internal, so
 * nodes are built only inside the assembly, and outside code reads them through the public ItemN
 * properties. Each property's CompilationMapping attribute repeats the case number and gives the
 * zero-based field position, which lets F# reflection match properties to constructor arguments.
 */
using System;
using System.Diagnostics;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Pelvazo.Mdx.Parser
{
    public static partial class Ast
    {
        public abstract partial class stmt
        {
            public partial class SessionCubeDimFromClause : Ast.stmt
            {
                /// <summary>
                /// Read-only view of the first field of case 84. The index 0 in the attribute
                /// places it ahead of the bool flag, so code that reflects over the case sees the
                /// child statement first.
                /// </summary>
                [CompilationMapping(SourceConstructFlags.Field, 84, 0)]
                [DebuggerNonUserCode]
                public Ast.stmt Item1
                {
                    [DebuggerNonUserCode]
                    get { return item1; }
                }

                /// <summary>
                /// Second field (index 1) of case 84, a plain flag rather than a child node.
                /// Because it is a bool, it can never be null, unlike the statement fields in this
                /// file.
                /// </summary>
                [CompilationMapping(SourceConstructFlags.Field, 84, 1)]
                [DebuggerNonUserCode]
                public bool Item2
                {
                    [DebuggerNonUserCode]
                    get { return item2; }
                }
            }

            /// <summary>
            /// Node that holds an ordered F# list of statements as its only payload. The list is
            /// immutable, so sharing a SetList between trees cannot change its contents. An empty
            /// list is accepted and kept as is, since the constructor does no checking.
            /// </summary>
            [Serializable]
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            public class SetList : Ast.stmt
            {
                /// <summary>
                /// The backing field is hidden from the debugger so that only the public Item
                /// property appears when a node is inspected. The field is readonly, so the
                /// reference is fixed once the constructor has run.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly FSharpList<Ast.stmt> item;

                /// <summary>
                /// Passes 85 to the base constructor, the same number that the Item property's
                /// CompilationMapping carries. The two must stay equal for reflection over the case
                /// to find its field.
                /// </summary>
                [DebuggerNonUserCode]
                internal SetList(FSharpList<Ast.stmt> item) : base(85)
                {
                    this.item = item;
                }

                [CompilationMapping(SourceConstructFlags.Field, 85, 0)]
                [DebuggerNonUserCode]
                public FSharpList<Ast.stmt> Item
                {
                    [DebuggerNonUserCode]
                    get { return item; }
                }
            }

            /// <summary>
            /// Leaf node that wraps a single string. StringConstant has the same payload shape, so
            /// the two can only be told apart by their runtime type or case number (86 here, 87
            /// there), not by their content.
            /// </summary>
            [Serializable]
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            public class String : Ast.stmt
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly string item;

                /// <summary>
                /// Stores the argument without checking it, so a null or empty string passed in
                /// comes back unchanged from Item.
                /// </summary>
                [DebuggerNonUserCode]
                internal String(string item) : base(86)
                {
                    this.item = item;
                }

                [CompilationMapping(SourceConstructFlags.Field, 86, 0)]
                [DebuggerNonUserCode]
                public string Item
                {
                    [DebuggerNonUserCode]
                    get { return item; }
                }
            }

            /// <summary>
            /// Second string-carrying leaf, under case 87. Code that handles strings must test for
            /// this type separately from String, or it will miss these nodes.
            /// </summary>
            [Serializable]
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            public class StringConstant : Ast.stmt
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly string item;

                [DebuggerNonUserCode]
                internal StringConstant(string item) : base(87)
                {
                    this.item = item;
                }

                [CompilationMapping(SourceConstructFlags.Field, 87, 0)]
                [DebuggerNonUserCode]
                public string Item
                {
                    [DebuggerNonUserCode]
                    get { return item; }
                }
            }

            /// <summary>
            /// Holds a list of statements under case 88. Unlike String and StringConstant, its
            /// payload is a sequence of child nodes rather than text, so walking it means recursing
            /// into each element in list order.
            /// </summary>
            [Serializable]
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            public class StringExpression : Ast.stmt
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly FSharpList<Ast.stmt> item;

                [DebuggerNonUserCode]
                internal StringExpression(FSharpList<Ast.stmt> item) : base(88)
                {
                    this.item = item;
                }

                [CompilationMapping(SourceConstructFlags.Field, 88, 0)]
                [DebuggerNonUserCode]
                public FSharpList<Ast.stmt> Item
                {
                    [DebuggerNonUserCode]
                    get { return item; }
                }
            }

            /// <summary>
            /// Node with four child statements under case 89. The meaning of each child depends
            /// only on its position, so callers must pass the arguments in the same order that
            /// consumers read Item1 to Item4.
            /// </summary>
            [Serializable]
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            public class UpdateClause : Ast.stmt
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly Ast.stmt item1;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly Ast.stmt item2;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly Ast.stmt item3;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly Ast.stmt item4;

                [DebuggerNonUserCode]
                internal UpdateClause(Ast.stmt item1, Ast.stmt item2, Ast.stmt item3, Ast.stmt item4) : base(89)
                {
                    this.item1 = item1;
                    this.item2 = item2;
                    this.item3 = item3;
                    this.item4 = item4;
                }

                /// <summary>
                /// Field index 0 of case 89. For example, Item3's attribute (89, 2) points at the
                /// third constructor argument, because the indexes count from zero.
                /// </summary>
                [CompilationMapping(SourceConstructFlags.Field, 89, 0)]
                [DebuggerNonUserCode]
                public Ast.stmt Item1
                {
                    [DebuggerNonUserCode]
                    get { return item1; }
                }

                [CompilationMapping(SourceConstructFlags.Field, 89, 1)]
                [DebuggerNonUserCode]
                public Ast.stmt Item2
                {
                    [DebuggerNonUserCode]
                    get { return item2; }
                }

                [CompilationMapping(SourceConstructFlags.Field, 89, 2)]
                [DebuggerNonUserCode]
                public Ast.stmt Item3
                {
                    [DebuggerNonUserCode]
                    get { return item3; }
                }

                [CompilationMapping(SourceConstructFlags.Field, 89, 3)]
                [DebuggerNonUserCode]
                public Ast.stmt Item4
                {
                    [DebuggerNonUserCode]
                    get { return item4; }
                }
            }

            /// <summary>
            /// Node under case 90 that pairs two child statements with a trailing bool flag. The
            /// flag is stored as a value, so it cannot be null, while either statement may be.
            /// </summary>
            [Serializable]
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            public class UpdateCube : Ast.stmt
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly Ast.stmt item1;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly Ast.stmt item2;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly bool item3;

                [DebuggerNonUserCode]
                internal UpdateCube(Ast.stmt item1, Ast.stmt item2, bool item3) : base(90)
                {
                    // Each constructor argument goes into the field with the matching number,
                    // keeping constructor order, field order and property index in step.
                    this.item1 = item1;
                    this.item2 = item2;
                    this.item3 = item3;
                }

                [CompilationMapping(SourceConstructFlags.Field, 90, 0)]
                [DebuggerNonUserCode]
                public Ast.stmt Item1
                {
                    [DebuggerNonUserCode]
                    get { return item1; }
                }

                [CompilationMapping(SourceConstructFlags.Field, 90, 1)]
                [DebuggerNonUserCode]
                public Ast.stmt Item2
                {
                    [DebuggerNonUserCode]
                    get { return item2; }
                }

                /// <summary>
                /// Field index 2 of case 90, the flag passed as the third constructor argument.
                /// </summary>
                [CompilationMapping(SourceConstructFlags.Field, 90, 2)]
                [DebuggerNonUserCode]
                public bool Item3
                {
                    [DebuggerNonUserCode]
                    get { return item3; }
                }
            }

            /// <summary>
            /// Node under case 91 with three child statements and a bool in fourth position. It
            /// extends UpdateCube's shape by one statement, so both types have to be handled
            /// separately by anything that matches on node types.
            /// </summary>
            [Serializable]
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            public class UpdateCubeClause : Ast.stmt
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly Ast.stmt item1;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly Ast.stmt item2;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly Ast.stmt item3;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly bool item4;

                [DebuggerNonUserCode]
                internal UpdateCubeClause(Ast.stmt item1, Ast.stmt item2, Ast.stmt item3, bool item4) : base(91)
                {
                    this.item1 = item1;
                    this.item2 = item2;
                    this.item3 = item3;
                    this.item4 = item4;
                }

                [CompilationMapping(SourceConstructFlags.Field, 91, 0)]
                [DebuggerNonUserCode]
                public Ast.stmt Item1
                {
                    [DebuggerNonUserCode]
                    get { return item1; }
                }

                [CompilationMapping(SourceConstructFlags.Field, 91, 1)]
                [DebuggerNonUserCode]
                public Ast.stmt Item2
                {
                    [DebuggerNonUserCode]
                    get { return item2; }
                }

                [CompilationMapping(SourceConstructFlags.Field, 91, 2)]
                [DebuggerNonUserCode]
                public Ast.stmt Item3
                {
                    [DebuggerNonUserCode]
                    get { return item3; }
                }

                /// <summary>
                /// Index 3 marks the flag as the last of the four fields.
                /// </summary>
                [CompilationMapping(SourceConstructFlags.Field, 91, 3)]
                [DebuggerNonUserCode]
                public bool Item4
                {
                    [DebuggerNonUserCode]
                    get { return item4; }
                }
            }

            /// <summary>
            /// Node under case 92 whose first two fields are raw strings and whose last two are
            /// child statements. Its text payload is held directly rather than wrapped in String
            /// nodes, so consumers read Item1 and Item2 as plain strings.
            /// </summary>
            [Serializable]
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            public class UpdateMemberStatement : Ast.stmt
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly string item1;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly string item2;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly Ast.stmt item3;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly Ast.stmt item4;

                /// <summary>
                /// Arguments are stored in order with no validation. The two strings must come
                /// first and the two statements last, matching the field indexes 0 to 3 declared on
                /// the properties.
                /// </summary>
                [DebuggerNonUserCode]
                internal UpdateMemberStatement(string item1, string item2, Ast.stmt item3, Ast.stmt item4) : base(92)
                {
                    this.item1 = item1;
                    this.item2 = item2;
                    this.item3 = item3;
                    this.item4 = item4;
                }

                [CompilationMapping(SourceConstructFlags.Field, 92, 0)]
                [DebuggerNonUserCode]
                public string Item1
                {
                    [DebuggerNonUserCode]
                    get { return item1; }
                }

                [CompilationMapping(SourceConstructFlags.Field, 92, 1)]
                [DebuggerNonUserCode]
                public string Item2
                {
                    [DebuggerNonUserCode]
                    get { return item2; }
                }

                [CompilationMapping(SourceConstructFlags.Field, 92, 2)]
                [DebuggerNonUserCode]
                public Ast.stmt Item3
                {
                    [DebuggerNonUserCode]
                    get { return item3; }
                }

                [CompilationMapping(SourceConstructFlags.Field, 92, 3)]
                [DebuggerNonUserCode]
                public Ast.stmt Item4
                {
                    [DebuggerNonUserCode]
                    get { return item4; }
                }
            }

            /// <summary>
            /// Node under case 93 holding an ordered pair of child statements. Item1 and Item2 are
            /// not interchangeable, because the position is the only thing that distinguishes them.
            /// </summary>
            [Serializable]
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            public class WhenStmt : Ast.stmt
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly Ast.stmt item1;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly Ast.stmt item2;

                [DebuggerNonUserCode]
                internal WhenStmt(Ast.stmt item1, Ast.stmt item2) : base(93)
                {
                    this.item1 = item1;
                    this.item2 = item2;
                }

                [CompilationMapping(SourceConstructFlags.Field, 93, 0)]
                [DebuggerNonUserCode]
                public Ast.stmt Item1
                {
                    [DebuggerNonUserCode]
                    get { return item1; }
                }

                [CompilationMapping(SourceConstructFlags.Field, 93, 1)]
                [DebuggerNonUserCode]
                public Ast.stmt Item2
                {
                    [DebuggerNonUserCode]
                    get { return item2; }
                }
            }

            /// <summary>
            /// Wraps an F# list of statements under case 94. The element type is Ast.stmt, so the
            /// list can hold any node type and is not limited to WhenStmt.
            /// </summary>
            [Serializable]
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            public class WhenStmtList : Ast.stmt
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly FSharpList<Ast.stmt> item;

                [DebuggerNonUserCode]
                internal WhenStmtList(FSharpList<Ast.stmt> item) : base(94)
                {
                    this.item = item;
                }

                [CompilationMapping(SourceConstructFlags.Field, 94, 0)]
                [DebuggerNonUserCode]
                public FSharpList<Ast.stmt> Item
                {
                    [DebuggerNonUserCode]
                    get { return item; }
                }
            }

            /// <summary>
            /// Node under case 95 with three child statements, read back through Item1 to Item3 in
            /// constructor order.
            /// </summary>
            [Serializable]
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            public class WithCalculatedMember : Ast.stmt
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly Ast.stmt item1;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly Ast.stmt item2;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly Ast.stmt item3;

                [DebuggerNonUserCode]
                internal WithCalculatedMember(Ast.stmt item1, Ast.stmt item2, Ast.stmt item3) : base(95)
                {
                    this.item1 = item1;
                    this.item2 = item2;
                    this.item3 = item3;
                }

                [CompilationMapping(SourceConstructFlags.Field, 95, 0)]
                [DebuggerNonUserCode]
                public Ast.stmt Item1
                {
                    [DebuggerNonUserCode]
                    get { return item1; }
                }

                [CompilationMapping(SourceConstructFlags.Field, 95, 1)]
                [DebuggerNonUserCode]
                public Ast.stmt Item2
                {
                    [DebuggerNonUserCode]
                    get { return item2; }
                }

                [CompilationMapping(SourceConstructFlags.Field, 95, 2)]
                [DebuggerNonUserCode]
                public Ast.stmt Item3
                {
                    [DebuggerNonUserCode]
                    get { return item3; }
                }
            }

            [Serializable]
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            public partial class WithCellCalculation : Ast.stmt
            {
                /// <summary>
                /// Four readonly child-statement fields for case 96, hidden from the debugger in
                /// the same way as the other nodes' backing fields.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly Ast.stmt item1;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly Ast.stmt item2;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly Ast.stmt item3;
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly Ast.stmt item4;

                /// <summary>
                /// Passes 96 to the base constructor and copies all four arguments into their
                /// matching fields without null checks.
                /// </summary>
                [DebuggerNonUserCode]
                internal WithCellCalculation(Ast.stmt item1, Ast.stmt item2, Ast.stmt item3, Ast.stmt item4) : base(96)
                {
                    this.item1 = item1;
                    this.item2 = item2;
                    this.item3 = item3;
                    this.item4 = item4;
                }

                [CompilationMapping(SourceConstructFlags.Field, 96, 0)]
                [DebuggerNonUserCode]
                public Ast.stmt Item1
                {
                    [DebuggerNonUserCode]
                    get { return item1; }
                }

                [CompilationMapping(SourceConstructFlags.Field, 96, 1)]
                [DebuggerNonUserCode]
                public Ast.stmt Item2
                {
                    [DebuggerNonUserCode]
                    get { return item2; }
                }

                /// <summary>
                /// Field index 2 of case 96, the third constructor argument.
                /// </summary>
                [CompilationMapping(SourceConstructFlags.Field, 96, 2)]
                [DebuggerNonUserCode]
                public Ast.stmt Item3
                {
                    [DebuggerNonUserCode]
                    get { return item3; }
                }
            }
        }
    }
}
