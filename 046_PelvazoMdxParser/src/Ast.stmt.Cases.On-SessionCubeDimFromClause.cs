/*
 * Fifteen cases of the abstract stmt syntax-tree type, one nested class per case. Each class takes
 * its payload through an internal constructor, passes a fixed integer tag to the stmt base
 * constructor, and keeps the payload in readonly fields. The tags run from 70 to 84, one per
 * class. Read-only ItemN properties expose those fields, and their CompilationMapping attributes
 * pair the same tag with a zero-based field position so that F# reflection over the union can find
 * each field. Most payloads are stmt values or FSharpList<stmt> lists, so nodes nest into a tree
 * that a consumer walks by telling the case apart and reading its items.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace Pelvazo.Mdx.Parser
{
    public static partial class Ast
    {
        public abstract partial class stmt : IEquatable<stmt>, IStructuralEquatable, IComparable<stmt>, IComparable, IStructuralComparable
        {
            /// <summary>
            /// On is a two-field case with tag 70: a string and one child stmt. The debugger shows
            /// the result of __DebugDisplay without surrounding quotes (the nq specifier), and
            /// expands the node through the named proxy type instead of the raw fields.
            /// </summary>
            [Serializable]
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            [DebuggerTypeProxy(typeof(OnDebugTypeProxy))]
            [SpecialName]
            public class On : stmt
            {
                /// <summary>
                /// The raw fields are hidden from debugger views so that only the proxy's
                /// presentation appears; code outside the class reads them through the ItemN
                /// properties.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly string item1;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly stmt item2;

                /// <summary>
                /// The constructor is internal, so only code in this assembly can build an On node.
                /// The 70 passed to the base is this case's tag and must match the 70 in both
                /// CompilationMapping attributes below, or reflection will map the fields to the
                /// wrong case.
                /// </summary>
                [DebuggerNonUserCode]
                internal On(string item1, stmt item2)
                    : base(70)
                {
                    // Arguments are stored exactly as given with no null check, so a null string
                    // or child passes straight through to Item1 and Item2.
                    this.item1 = item1;
                    this.item2 = item2;
                }

                /// <summary>
                /// The pair (70, 0) marks Item1 as field 0 of case 70; the order of these indices
                /// is the order of the constructor parameters.
                /// </summary>
                [DebuggerNonUserCode]
                [CompilationMapping(SourceConstructFlags.Field, 70, 0)]
                public string Item1
                {
                    [DebuggerNonUserCode]
                    get { return item1; }
                }

                /// <summary>
                /// The pair (70, 1) marks the child statement as the second field of case 70.
                /// </summary>
                [DebuggerNonUserCode]
                [CompilationMapping(SourceConstructFlags.Field, 70, 1)]
                public stmt Item2
                {
                    [DebuggerNonUserCode]
                    get { return item2; }
                }
            }

            /// <summary>
            /// OnProperties is a three-field case with tag 71: a string followed by two child stmt
            /// nodes.
            /// </summary>
            [Serializable]
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            [DebuggerTypeProxy(typeof(OnPropertiesDebugTypeProxy))]
            [SpecialName]
            public class OnProperties : stmt
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly string item1;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly stmt item2;

                /// <summary>
                /// item2 and item3 share a type, so only their position tells them apart; swapping
                /// them at construction would not be caught by the type checker.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly stmt item3;

                /// <summary>
                /// Tag 71 passed here must agree with the 71 in the three field mappings, whose
                /// indices 0, 1 and 2 follow the parameter order (item1, item2, item3).
                /// </summary>
                [DebuggerNonUserCode]
                internal OnProperties(string item1, stmt item2, stmt item3)
                    : base(71)
                {
                    this.item1 = item1;
                    this.item2 = item2;
                    this.item3 = item3;
                }

                /// <summary>
                /// For example, Item3 of an OnProperties node is reported to reflection as field 2
                /// of case 71.
                /// </summary>
                [DebuggerNonUserCode]
                [CompilationMapping(SourceConstructFlags.Field, 71, 0)]
                public string Item1
                {
                    [DebuggerNonUserCode]
                    get { return item1; }
                }

                [DebuggerNonUserCode]
                [CompilationMapping(SourceConstructFlags.Field, 71, 1)]
                public stmt Item2
                {
                    [DebuggerNonUserCode]
                    get { return item2; }
                }

                [DebuggerNonUserCode]
                [CompilationMapping(SourceConstructFlags.Field, 71, 2)]
                public stmt Item3
                {
                    [DebuggerNonUserCode]
                    get { return item3; }
                }
            }

            /// <summary>
            /// Operation has the same layout as OnProperties (string, stmt, stmt) but its own tag,
            /// 72. The two cases are therefore distinguished only by class and tag, never by the
            /// shape of their data.
            /// </summary>
            [Serializable]
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            [DebuggerTypeProxy(typeof(OperationDebugTypeProxy))]
            [SpecialName]
            public class Operation : stmt
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly string item1;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly stmt item2;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly stmt item3;

                /// <summary>
                /// Because the base receives 72 rather than 71, an Operation node stays distinct
                /// from an OnProperties node even when built from identical arguments.
                /// </summary>
                [DebuggerNonUserCode]
                internal Operation(string item1, stmt item2, stmt item3)
                    : base(72)
                {
                    this.item1 = item1;
                    this.item2 = item2;
                    this.item3 = item3;
                }

                [DebuggerNonUserCode]
                [CompilationMapping(SourceConstructFlags.Field, 72, 0)]
                public string Item1
                {
                    [DebuggerNonUserCode]
                    get { return item1; }
                }

                [DebuggerNonUserCode]
                [CompilationMapping(SourceConstructFlags.Field, 72, 1)]
                public stmt Item2
                {
                    [DebuggerNonUserCode]
                    get { return item2; }
                }

                [DebuggerNonUserCode]
                [CompilationMapping(SourceConstructFlags.Field, 72, 2)]
                public stmt Item3
                {
                    [DebuggerNonUserCode]
                    get { return item3; }
                }
            }

            /// <summary>
            /// Parenthesis wraps exactly one child stmt under tag 73, so the tree keeps an explicit
            /// grouping node around that child.
            /// </summary>
            [Serializable]
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            [DebuggerTypeProxy(typeof(ParenthesisDebugTypeProxy))]
            [SpecialName]
            public class Parenthesis : stmt
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly stmt item;

                [DebuggerNonUserCode]
                internal Parenthesis(stmt item)
                    : base(73)
                {
                    this.item = item;
                }

                /// <summary>
                /// A single-field case names its property Item rather than Item1, and the field
                /// still sits at index 0.
                /// </summary>
                [DebuggerNonUserCode]
                [CompilationMapping(SourceConstructFlags.Field, 73, 0)]
                public stmt Item
                {
                    [DebuggerNonUserCode]
                    get { return item; }
                }
            }

            /// <summary>
            /// Property is a string plus one child stmt under tag 74, the same layout as On but a
            /// different tag.
            /// </summary>
            [Serializable]
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            [DebuggerTypeProxy(typeof(PropertyDebugTypeProxy))]
            [SpecialName]
            public class Property : stmt
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly string item1;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly stmt item2;

                /// <summary>
                /// Nothing is checked or copied here; the child reference is held as passed, so two
                /// parents built from one child share that node.
                /// </summary>
                [DebuggerNonUserCode]
                internal Property(string item1, stmt item2)
                    : base(74)
                {
                    this.item1 = item1;
                    this.item2 = item2;
                }

                [DebuggerNonUserCode]
                [CompilationMapping(SourceConstructFlags.Field, 74, 0)]
                public string Item1
                {
                    [DebuggerNonUserCode]
                    get { return item1; }
                }

                [DebuggerNonUserCode]
                [CompilationMapping(SourceConstructFlags.Field, 74, 1)]
                public stmt Item2
                {
                    [DebuggerNonUserCode]
                    get { return item2; }
                }
            }

            /// <summary>
            /// PropertyList holds an ordered FSharpList of child statements under tag 75. The empty
            /// list is a valid payload and is a real list object, distinct from a null reference.
            /// </summary>
            [Serializable]
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            [DebuggerTypeProxy(typeof(PropertyListDebugTypeProxy))]
            [SpecialName]
            public class PropertyList : stmt
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly FSharpList<stmt> item;

                /// <summary>
                /// FSharpList is immutable, so storing the caller's list reference keeps the
                /// contents fixed for the node's lifetime.
                /// </summary>
                [DebuggerNonUserCode]
                internal PropertyList(FSharpList<stmt> item)
                    : base(75)
                {
                    this.item = item;
                }

                [DebuggerNonUserCode]
                [CompilationMapping(SourceConstructFlags.Field, 75, 0)]
                public FSharpList<stmt> Item
                {
                    [DebuggerNonUserCode]
                    get { return item; }
                }
            }

            /// <summary>
            /// QueryStmtList has the same single-list layout as PropertyList but uses tag 76.
            /// </summary>
            [Serializable]
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            [DebuggerTypeProxy(typeof(QueryStmtListDebugTypeProxy))]
            [SpecialName]
            public class QueryStmtList : stmt
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly FSharpList<stmt> item;

                [DebuggerNonUserCode]
                internal QueryStmtList(FSharpList<stmt> item)
                    : base(76)
                {
                    this.item = item;
                }

                [DebuggerNonUserCode]
                [CompilationMapping(SourceConstructFlags.Field, 76, 0)]
                public FSharpList<stmt> Item
                {
                    [DebuggerNonUserCode]
                    get { return item; }
                }
            }

            /// <summary>
            /// QuotedExpr pairs a string with one child stmt under tag 77.
            /// </summary>
            [Serializable]
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            [DebuggerTypeProxy(typeof(QuotedExprDebugTypeProxy))]
            [SpecialName]
            public class QuotedExpr : stmt
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly string item1;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly stmt item2;

                /// <summary>
                /// As with the other string-bearing cases, the text in item1 is kept as given, with
                /// no trimming or validation.
                /// </summary>
                [DebuggerNonUserCode]
                internal QuotedExpr(string item1, stmt item2)
                    : base(77)
                {
                    this.item1 = item1;
                    this.item2 = item2;
                }

                [DebuggerNonUserCode]
                [CompilationMapping(SourceConstructFlags.Field, 77, 0)]
                public string Item1
                {
                    [DebuggerNonUserCode]
                    get { return item1; }
                }

                [DebuggerNonUserCode]
                [CompilationMapping(SourceConstructFlags.Field, 77, 1)]
                public stmt Item2
                {
                    [DebuggerNonUserCode]
                    get { return item2; }
                }
            }

            /// <summary>
            /// RefreshCube carries one child stmt under tag 78.
            /// </summary>
            [Serializable]
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            [DebuggerTypeProxy(typeof(RefreshCubeDebugTypeProxy))]
            [SpecialName]
            public class RefreshCube : stmt
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly stmt item;

                [DebuggerNonUserCode]
                internal RefreshCube(stmt item)
                    : base(78)
                {
                    this.item = item;
                }

                [DebuggerNonUserCode]
                [CompilationMapping(SourceConstructFlags.Field, 78, 0)]
                public stmt Item
                {
                    [DebuggerNonUserCode]
                    get { return item; }
                }
            }

            /// <summary>
            /// Scope is the two-child case with no string, tag 79. Item1 and Item2 are both stmt,
            /// so their meaning comes only from their positions 0 and 1.
            /// </summary>
            [Serializable]
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            [DebuggerTypeProxy(typeof(ScopeDebugTypeProxy))]
            [SpecialName]
            public class Scope : stmt
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly stmt item1;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly stmt item2;

                [DebuggerNonUserCode]
                internal Scope(stmt item1, stmt item2)
                    : base(79)
                {
                    this.item1 = item1;
                    this.item2 = item2;
                }

                [DebuggerNonUserCode]
                [CompilationMapping(SourceConstructFlags.Field, 79, 0)]
                public stmt Item1
                {
                    [DebuggerNonUserCode]
                    get { return item1; }
                }

                [DebuggerNonUserCode]
                [CompilationMapping(SourceConstructFlags.Field, 79, 1)]
                public stmt Item2
                {
                    [DebuggerNonUserCode]
                    get { return item2; }
                }
            }

            /// <summary>
            /// SelectCellCalculation wraps a single child stmt under tag 80.
            /// </summary>
            [Serializable]
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            [DebuggerTypeProxy(typeof(SelectCellCalculationDebugTypeProxy))]
            [SpecialName]
            public class SelectCellCalculation : stmt
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly stmt item;

                [DebuggerNonUserCode]
                internal SelectCellCalculation(stmt item)
                    : base(80)
                {
                    this.item = item;
                }

                [DebuggerNonUserCode]
                [CompilationMapping(SourceConstructFlags.Field, 80, 0)]
                public stmt Item
                {
                    [DebuggerNonUserCode]
                    get { return item; }
                }
            }

            /// <summary>
            /// SelectStatement combines a list of statements (field 0) with one trailing stmt
            /// (field 1) under tag 81.
            /// </summary>
            [Serializable]
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            [DebuggerTypeProxy(typeof(SelectStatementDebugTypeProxy))]
            [SpecialName]
            public class SelectStatement : stmt
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly FSharpList<stmt> item1;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly stmt item2;

                /// <summary>
                /// The list and the single statement are stored as given; an empty list with a
                /// non-null item2 is accepted without complaint.
                /// </summary>
                [DebuggerNonUserCode]
                internal SelectStatement(FSharpList<stmt> item1, stmt item2)
                    : base(81)
                {
                    this.item1 = item1;
                    this.item2 = item2;
                }

                [DebuggerNonUserCode]
                [CompilationMapping(SourceConstructFlags.Field, 81, 0)]
                public FSharpList<stmt> Item1
                {
                    [DebuggerNonUserCode]
                    get { return item1; }
                }

                [DebuggerNonUserCode]
                [CompilationMapping(SourceConstructFlags.Field, 81, 1)]
                public stmt Item2
                {
                    [DebuggerNonUserCode]
                    get { return item2; }
                }
            }

            /// <summary>
            /// SelectStatementWith has tag 82 and three fields: two statement lists followed by one
            /// stmt. The two lists share a type and are told apart only by index, 0 for Item1 and 1
            /// for Item2.
            /// </summary>
            [Serializable]
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            [DebuggerTypeProxy(typeof(SelectStatementWithDebugTypeProxy))]
            [SpecialName]
            public class SelectStatementWith : stmt
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly FSharpList<stmt> item1;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly FSharpList<stmt> item2;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly stmt item3;

                /// <summary>
                /// Passing the lists in the wrong order would compile and silently swap their
                /// roles, because nothing here checks their contents.
                /// </summary>
                [DebuggerNonUserCode]
                internal SelectStatementWith(FSharpList<stmt> item1, FSharpList<stmt> item2, stmt item3)
                    : base(82)
                {
                    this.item1 = item1;
                    this.item2 = item2;
                    this.item3 = item3;
                }

                [DebuggerNonUserCode]
                [CompilationMapping(SourceConstructFlags.Field, 82, 0)]
                public FSharpList<stmt> Item1
                {
                    [DebuggerNonUserCode]
                    get { return item1; }
                }

                [DebuggerNonUserCode]
                [CompilationMapping(SourceConstructFlags.Field, 82, 1)]
                public FSharpList<stmt> Item2
                {
                    [DebuggerNonUserCode]
                    get { return item2; }
                }

                [DebuggerNonUserCode]
                [CompilationMapping(SourceConstructFlags.Field, 82, 2)]
                public stmt Item3
                {
                    [DebuggerNonUserCode]
                    get { return item3; }
                }
            }

            /// <summary>
            /// SessionCube holds three child stmt nodes under tag 83, at indices 0, 1 and 2 in
            /// constructor order.
            /// </summary>
            [Serializable]
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            [DebuggerTypeProxy(typeof(SessionCubeDebugTypeProxy))]
            [SpecialName]
            public class SessionCube : stmt
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly stmt item1;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly stmt item2;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly stmt item3;

                /// <summary>
                /// All three children are stored by reference, so the node reflects whatever those
                /// child objects hold.
                /// </summary>
                [DebuggerNonUserCode]
                internal SessionCube(stmt item1, stmt item2, stmt item3)
                    : base(83)
                {
                    this.item1 = item1;
                    this.item2 = item2;
                    this.item3 = item3;
                }

                [DebuggerNonUserCode]
                [CompilationMapping(SourceConstructFlags.Field, 83, 0)]
                public stmt Item1
                {
                    [DebuggerNonUserCode]
                    get { return item1; }
                }

                [DebuggerNonUserCode]
                [CompilationMapping(SourceConstructFlags.Field, 83, 1)]
                public stmt Item2
                {
                    [DebuggerNonUserCode]
                    get { return item2; }
                }

                [DebuggerNonUserCode]
                [CompilationMapping(SourceConstructFlags.Field, 83, 2)]
                public stmt Item3
                {
                    [DebuggerNonUserCode]
                    get { return item3; }
                }
            }

            [Serializable]
            [DebuggerDisplay("{__DebugDisplay(),nq}")]
            [DebuggerTypeProxy(typeof(SessionCubeDimFromClauseDebugTypeProxy))]
            [SpecialName]
            public partial class SessionCubeDimFromClause : stmt
            {
                /// <summary>
                /// SessionCubeDimFromClause has tag 84, the highest in this range. Its first field
                /// is a child stmt stored without a null check.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly stmt item1;

                /// <summary>
                /// item2 is a bool, so unlike the reference fields it can never be null; a node
                /// built with the default value carries false.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly bool item2;

                /// <summary>
                /// Tag 84 passed to the base identifies this case; any field mapping for it must
                /// use 84 with indices 0 for item1 and 1 for item2.
                /// </summary>
                [DebuggerNonUserCode]
                internal SessionCubeDimFromClause(stmt item1, bool item2)
                    : base(84)
                {
                    this.item1 = item1;
                    this.item2 = item2;
                }
            }
        }
    }
}
