/*
 * Defines twelve cases of the stmt union, with tags 13 through 24, each as a subclass nested
 * inside stmt that keeps its payload in readonly fields. Each case's internal constructor passes
 * its tag number to the stmt base constructor and stores its arguments. Public ItemN getters
 * return those values unchanged. Payloads are other stmt nodes, strings or an FSharpList of stmt,
 * so values of these cases nest into a tree of statements. Attributes tie each getter to its case
 * tag and field position, and keep the raw fields out of debugger views.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Pelvazo.Mdx.Parser
{
  /// <summary>
  /// Module Ast
  /// </summary>
  public static partial class Ast
  {
    public abstract partial class stmt : IEquatable<stmt>, IStructuralEquatable, IComparable<stmt>, IComparable, IStructuralComparable
    {
      /// <summary>
      /// Implements the discriminated union 'stmt'
      /// </summary>
      [Serializable, DebuggerDisplay("{__DebugDisplay(),nq}")]
      [DebuggerTypeProxy(typeof(CellCalculationBodyClauseDebugTypeProxy))]
      [SpecialName]
      public class CellCalculationBodyClause : stmt
      {
        /// <summary>
        /// The four payload slots are readonly and assigned only in the constructor below, so a
        /// CellCalculationBodyClause value cannot change once built; the debugger hides them and
        /// shows the proxy type instead.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item2;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item3;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item4;
        /// <summary>
        /// Internal, so instances come only from code in the same assembly. The arguments are
        /// stored as given, with no null checks, so a null passed in comes back as null from the
        /// matching getter. The 13 handed to the base must match the 13 in every CompilationMapping
        /// attribute of this class.
        /// </summary>
        [DebuggerNonUserCode]
        internal CellCalculationBodyClause(stmt item1, stmt item2, stmt item3, stmt item4)
          : base(13)
        {
          this.item1 = item1;
          this.item2 = item2;
          this.item3 = item3;
          this.item4 = item4;
        }

        /// <summary>
        /// In CompilationMapping(Field, 13, 0), 13 is the case tag and 0 is the zero-based field
        /// position, so Item4 below carries (13, 3); renumbering a field or case means updating
        /// both places.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 13, 0)]
        public stmt Item1
        {
          [DebuggerNonUserCode]
          get
          {
            // Returns the stored reference itself, so callers see the same node that was passed to
            // the constructor.
            return this.item1;
          }
        }

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 13, 1)]
        public stmt Item2
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item2;
          }
        }

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 13, 2)]
        public stmt Item3
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item3;
          }
        }

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 13, 3)]
        public stmt Item4
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item4;
          }
        }
      }

      /// <summary>
      /// Implements the discriminated union 'stmt'
      /// </summary>
      [Serializable, DebuggerDisplay("{__DebugDisplay(),nq}")]
      [DebuggerTypeProxy(typeof(CellPropertyListDebugTypeProxy))]
      [SpecialName]
      public class CellPropertyList : stmt
      {
        /// <summary>
        /// Holds the whole payload of this case as one F# list of stmt nodes rather than fixed
        /// slots, so the number of entries is open; an empty list is a different value from null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpList<stmt> item;
        /// <summary>
        /// Tag 14 follows 13 above; every case in this file uses the next integer, so tags run
        /// without gaps from 13 to 24.
        /// </summary>
        [DebuggerNonUserCode]
        internal CellPropertyList(FSharpList<stmt> item)
          : base(14)
        {
          this.item = item;
        }

        /// <summary>
        /// The list is handed back as stored; FSharpList is immutable, so callers cannot add or
        /// remove entries through this getter.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 14, 0)]
        public FSharpList<stmt> Item
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item;
          }
        }
      }

      /// <summary>
      /// Implements the discriminated union 'stmt'
      /// </summary>
      [Serializable, DebuggerDisplay("{__DebugDisplay(),nq}")]
      [DebuggerTypeProxy(typeof(CellPropertyListItemDebugTypeProxy))]
      [SpecialName]
      public class CellPropertyListItem : stmt
      {
        /// <summary>
        /// A plain string payload, the only case here whose single field is a string rather than a
        /// node.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item;
        /// <summary>
        /// Stores the string reference with tag 15; an empty string and null are both kept as
        /// given.
        /// </summary>
        [DebuggerNonUserCode]
        internal CellPropertyListItem(string item)
          : base(15)
        {
          this.item = item;
        }

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 15, 0)]
        public string Item
        {
          [DebuggerNonUserCode]
          get
          {
            // Returns the same string that was passed to the constructor.
            return this.item;
          }
        }
      }

      /// <summary>
      /// Implements the discriminated union 'stmt'
      /// </summary>
      [Serializable, DebuggerDisplay("{__DebugDisplay(),nq}")]
      [DebuggerTypeProxy(typeof(ClearCalculationsDebugTypeProxy))]
      [SpecialName]
      public class ClearCalculations : stmt
      {
        /// <summary>
        /// A single nested stmt carried by the ClearCalculations case.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item;
        /// <summary>
        /// Tag 16; a one-field case whose getter is named Item, not Item1, matching the other
        /// single-field cases in this file.
        /// </summary>
        [DebuggerNonUserCode]
        internal ClearCalculations(stmt item)
          : base(16)
        {
          this.item = item;
        }

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 16, 0)]
        public stmt Item
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item;
          }
        }
      }

      /// <summary>
      /// Implements the discriminated union 'stmt'
      /// </summary>
      [Serializable, DebuggerDisplay("{__DebugDisplay(),nq}")]
      [DebuggerTypeProxy(typeof(ContentDefinitionDebugTypeProxy))]
      [SpecialName]
      public class ContentDefinition : stmt
      {
        /// <summary>
        /// ContentDefinition has the same shape as CellCalculationBodyClause, four stmt slots, but
        /// a different tag, so the two cases are told apart by tag and type rather than by payload
        /// layout.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item2;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item3;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item4;
        /// <summary>
        /// Tag 17 goes to the base constructor; the field order item1 to item4 fixes the positions
        /// 0 to 3 used in the attributes below.
        /// </summary>
        [DebuggerNonUserCode]
        internal ContentDefinition(stmt item1, stmt item2, stmt item3, stmt item4)
          : base(17)
        {
          this.item1 = item1;
          this.item2 = item2;
          this.item3 = item3;
          this.item4 = item4;
        }

        /// <summary>
        /// Position 0 of case 17; Item2 to Item4 follow with positions 1, 2 and 3.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 17, 0)]
        public stmt Item1
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item1;
          }
        }

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 17, 1)]
        public stmt Item2
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item2;
          }
        }

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 17, 2)]
        public stmt Item3
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item3;
          }
        }

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 17, 3)]
        public stmt Item4
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item4;
          }
        }
      }

      /// <summary>
      /// Implements the discriminated union 'stmt'
      /// </summary>
      [Serializable, DebuggerDisplay("{__DebugDisplay(),nq}")]
      [DebuggerTypeProxy(typeof(CreateActionDebugTypeProxy))]
      [SpecialName]
      public class CreateAction : stmt
      {
        /// <summary>
        /// CreateAction mixes payload types: two strings come first and a nested stmt third, and
        /// the getters keep that order.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item2;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item3;
        /// <summary>
        /// Tag 18; the two string arguments are stored before the stmt argument, in the order they
        /// are declared.
        /// </summary>
        [DebuggerNonUserCode]
        internal CreateAction(string item1, string item2, stmt item3)
          : base(18)
        {
          this.item1 = item1;
          this.item2 = item2;
          this.item3 = item3;
        }

        /// <summary>
        /// Field 0 of case 18 is a string, so the getter's type differs from the node-typed Item3.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 18, 0)]
        public string Item1
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item1;
          }
        }

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 18, 1)]
        public string Item2
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item2;
          }
        }

        /// <summary>
        /// The only node-typed field of CreateAction, at position 2.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 18, 2)]
        public stmt Item3
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item3;
          }
        }
      }

      /// <summary>
      /// Implements the discriminated union 'stmt'
      /// </summary>
      [Serializable, DebuggerDisplay("{__DebugDisplay(),nq}")]
      [DebuggerTypeProxy(typeof(CreateCellCalculationDebugTypeProxy))]
      [SpecialName]
      public class CreateCellCalculation : stmt
      {
        /// <summary>
        /// CreateCellCalculation holds two child nodes.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item2;
        /// <summary>
        /// Tag 19; both children are stored as given, with no check that they differ or are
        /// non-null.
        /// </summary>
        [DebuggerNonUserCode]
        internal CreateCellCalculation(stmt item1, stmt item2)
          : base(19)
        {
          this.item1 = item1;
          this.item2 = item2;
        }

        /// <summary>
        /// Position 0 of case 19; Item2 below is position 1.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 19, 0)]
        public stmt Item1
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item1;
          }
        }

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 19, 1)]
        public stmt Item2
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item2;
          }
        }
      }

      /// <summary>
      /// Implements the discriminated union 'stmt'
      /// </summary>
      [Serializable, DebuggerDisplay("{__DebugDisplay(),nq}")]
      [DebuggerTypeProxy(typeof(CreateDimensionDebugTypeProxy))]
      [SpecialName]
      public class CreateDimension : stmt
      {
        /// <summary>
        /// CreateDimension has the same two-node shape as CreateCellCalculation and differs only by
        /// tag and type.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item2;
        /// <summary>
        /// Tag 20 goes to the base constructor together with the two child references.
        /// </summary>
        [DebuggerNonUserCode]
        internal CreateDimension(stmt item1, stmt item2)
          : base(20)
        {
          this.item1 = item1;
          this.item2 = item2;
        }

        /// <summary>
        /// Position 0 of case 20; a consumer that matches on the case reads its children through
        /// Item1 and Item2.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 20, 0)]
        public stmt Item1
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item1;
          }
        }

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 20, 1)]
        public stmt Item2
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item2;
          }
        }
      }

      /// <summary>
      /// Implements the discriminated union 'stmt'
      /// </summary>
      [Serializable, DebuggerDisplay("{__DebugDisplay(),nq}")]
      [DebuggerTypeProxy(typeof(CreateKPIDebugTypeProxy))]
      [SpecialName]
      public class CreateKPI : stmt
      {
        /// <summary>
        /// CreateKPI puts two strings before two nodes, so positions 0 and 1 are strings and 2 and
        /// 3 are stmt.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item2;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item3;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item4;
        /// <summary>
        /// Tag 21; each argument goes into the field with the same number.
        /// </summary>
        [DebuggerNonUserCode]
        internal CreateKPI(string item1, string item2, stmt item3, stmt item4)
          : base(21)
        {
          this.item1 = item1;
          this.item2 = item2;
          this.item3 = item3;
          this.item4 = item4;
        }

        /// <summary>
        /// String field at position 0 of case 21; Item2 is the second string.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 21, 0)]
        public string Item1
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item1;
          }
        }

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 21, 1)]
        public string Item2
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item2;
          }
        }

        /// <summary>
        /// The first node-typed field of CreateKPI, at position 2, followed by Item4 at position 3.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 21, 2)]
        public stmt Item3
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item3;
          }
        }

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 21, 3)]
        public stmt Item4
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item4;
          }
        }
      }

      /// <summary>
      /// Implements the discriminated union 'stmt'
      /// </summary>
      [Serializable, DebuggerDisplay("{__DebugDisplay(),nq}")]
      [DebuggerTypeProxy(typeof(CreateMemberDebugTypeProxy))]
      [SpecialName]
      public class CreateMember : stmt
      {
        /// <summary>
        /// CreateMember has four child nodes, the same layout as ContentDefinition and
        /// CellCalculationBodyClause.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item2;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item3;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item4;
        /// <summary>
        /// Tag 22; all four references are stored without checks.
        /// </summary>
        [DebuggerNonUserCode]
        internal CreateMember(stmt item1, stmt item2, stmt item3, stmt item4)
          : base(22)
        {
          this.item1 = item1;
          this.item2 = item2;
          this.item3 = item3;
          this.item4 = item4;
        }

        /// <summary>
        /// Position 0 of case 22; the other getters follow in field order.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 22, 0)]
        public stmt Item1
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item1;
          }
        }

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 22, 1)]
        public stmt Item2
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item2;
          }
        }

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 22, 2)]
        public stmt Item3
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item3;
          }
        }

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 22, 3)]
        public stmt Item4
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item4;
          }
        }
      }

      /// <summary>
      /// Implements the discriminated union 'stmt'
      /// </summary>
      [Serializable, DebuggerDisplay("{__DebugDisplay(),nq}")]
      [DebuggerTypeProxy(typeof(CreateSetDebugTypeProxy))]
      [SpecialName]
      public class CreateSet : stmt
      {
        /// <summary>
        /// CreateSet carries three child nodes.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item2;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item3;
        /// <summary>
        /// Tag 23; argument order sets the field positions 0 to 2.
        /// </summary>
        [DebuggerNonUserCode]
        internal CreateSet(stmt item1, stmt item2, stmt item3)
          : base(23)
        {
          this.item1 = item1;
          this.item2 = item2;
          this.item3 = item3;
        }

        /// <summary>
        /// Position 0 of case 23; Item2 and Item3 follow at positions 1 and 2.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 23, 0)]
        public stmt Item1
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item1;
          }
        }

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 23, 1)]
        public stmt Item2
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item2;
          }
        }

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 23, 2)]
        public stmt Item3
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item3;
          }
        }
      }

      /// <summary>
      /// Implements the discriminated union 'stmt'
      /// </summary>
      [Serializable, DebuggerDisplay("{__DebugDisplay(),nq}")]
      [DebuggerTypeProxy(typeof(CreateSubcubeDebugTypeProxy))]
      [SpecialName]
      public partial class CreateSubcube : stmt
      {
        /// <summary>
        /// CreateSubcube is declared partial, so other members of this class can be declared
        /// elsewhere in the same assembly; these two fields hold its child nodes.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly stmt item2;
        /// <summary>
        /// Tag 24, the highest in this file; both arguments are stored as given.
        /// </summary>
        [DebuggerNonUserCode]
        internal CreateSubcube(stmt item1, stmt item2)
          : base(24)
        {
          this.item1 = item1;
          this.item2 = item2;
        }

        /// <summary>
        /// Position 0 of case 24, the first child node stored by the constructor.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 24, 0)]
        public stmt Item1
        {
          [DebuggerNonUserCode]
          get
          {
            // Returns the first constructor argument unchanged.
            return this.item1;
          }
        }
      }
    }
  }
}
