/*
 * Defines a run of node kinds for the parser's syntax tree. Each is a sealed-by-convention
 * subclass of the abstract stmt that carries only an F# Unit value, plus a fixed integer tag
 * passed to the base constructor. Tags rise by one per class in declaration order, from 117 for
 * FunctionCount to 137 for FunctionDrilldownLevelTop. Each read-only Item property carries a
 * CompilationMappingAttribute that names the same tag and field index 0, so F# reflection reads
 * Item as the single field of that union case. Because Unit has only one value, two nodes of the
 * same kind hold no data that tells them apart, and the tag alone separates the cases.
 * Constructors are internal, and debugger attributes send inspection to a per-case proxy type and
 * a __DebugDisplay method.
 */
using Microsoft.FSharp.Core;

namespace Pelvazo.Mdx.Parser {
  public static partial class Ast {
    public abstract partial class stmt : global::System.IEquatable<stmt>, global::System.Collections.IStructuralEquatable, global::System.IComparable<stmt>, global::System.IComparable, global::System.Collections.IStructuralComparable {
      public partial class FunctionCorrelation : stmt {
        /// <summary>
        /// Exposes this case's Unit payload. The mapping names tag 116, field 0, one below
        /// FunctionCount's 117, so F# reflection treats this getter as the only field of the case
        /// with tag 116.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 116, 0)]
        public global::Microsoft.FSharp.Core.Unit Item {
          // Marking the getter as non-user code lets the debugger step over it instead of stopping
          // inside the trivial field read.
          [global::System.Diagnostics.DebuggerNonUserCode()]
          get { return this.item; }
        }
      }

      /// <summary>
      /// The debugger shows the result of calling __DebugDisplay() on the instance, and nq drops
      /// the surrounding quotes. Expanding the node shows the members of
      /// FunctionCountDebugTypeProxy rather than the raw fields. Serializable allows runtime
      /// serialization of the item field.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [global::System.Diagnostics.DebuggerTypeProxy(typeof(FunctionCountDebugTypeProxy))]
      [global::System.Serializable()]
      [global::System.Runtime.CompilerServices.SpecialName()]
      public class FunctionCount : stmt {
        /// <summary>
        /// Hidden from debugger variable windows, so the proxy and Item are what a developer sees.
        /// Readonly means the constructor is the only place it is set.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly global::Microsoft.FSharp.Core.Unit item;

        /// <summary>
        /// Internal, so only code in this assembly can build the node directly; other code cannot
        /// call new FunctionCount.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        internal FunctionCount(global::Microsoft.FSharp.Core.Unit item) : base(117) {
          // F# represents its single unit value as null, so item may be null here; code reading
          // Item should not dereference it.
          this.item = item;
        }

        /// <summary>
        /// Field index 0 of case 117. With one Unit field per case, index 0 is the only index used
        /// anywhere in this run.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 117, 0)]
        public global::Microsoft.FSharp.Core.Unit Item {
          [global::System.Diagnostics.DebuggerNonUserCode()]
          get { return this.item; }
        }
      }

      /// <summary>
      /// Same layout as FunctionCount, but it uses its own proxy type,
      /// FunctionCousinDebugTypeProxy, so a change to this node's debugger view stays local to the
      /// case.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [global::System.Diagnostics.DebuggerTypeProxy(typeof(FunctionCousinDebugTypeProxy))]
      [global::System.Serializable()]
      [global::System.Runtime.CompilerServices.SpecialName()]
      public class FunctionCousin : stmt {
        /// <summary>
        /// Not browsable in the debugger, for the same reason as the other cases: Item and the
        /// proxy are the visible surface.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly global::Microsoft.FSharp.Core.Unit item;

        /// <summary>
        /// Tag 118 is 117 + 1. Each class after FunctionCount adds one, so the nth class counting
        /// from FunctionCount gets 116 + n, here n = 2.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        internal FunctionCousin(global::Microsoft.FSharp.Core.Unit item) : base(118) {
          this.item = item;
        }

        /// <summary>
        /// The mapping's 118 matches the constructor's 118. Renumbering one without the other
        /// leaves reflection pointing at a different case.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 118, 0)]
        public global::Microsoft.FSharp.Core.Unit Item {
          [global::System.Diagnostics.DebuggerNonUserCode()]
          get { return this.item; }
        }
      }

      /// <summary>
      /// Covariance node. Its only payload is Unit, so constructing it records nothing beyond which
      /// case it is.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [global::System.Diagnostics.DebuggerTypeProxy(typeof(FunctionCovarianceDebugTypeProxy))]
      [global::System.Serializable()]
      [global::System.Runtime.CompilerServices.SpecialName()]
      public class FunctionCovariance : stmt {
        /// <summary>
        /// Backing store for Item. Since its type is Unit, no two FunctionCovariance values can
        /// differ in it.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly global::Microsoft.FSharp.Core.Unit item;

        /// <summary>
        /// Tag 119 = 116 + 3, the third class counted from FunctionCount.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        internal FunctionCovariance(global::Microsoft.FSharp.Core.Unit item) : base(119) {
          this.item = item;
        }

        /// <summary>
        /// Reports field 0 of case 119 to F# reflection, matching the tag given in the constructor.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 119, 0)]
        public global::Microsoft.FSharp.Core.Unit Item {
          [global::System.Diagnostics.DebuggerNonUserCode()]
          get { return this.item; }
        }
      }

      /// <summary>
      /// A separate case from FunctionCovariance despite the shared name prefix. The two differ
      /// only in their tag, 120 here against 119, since both carry just Unit.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [global::System.Diagnostics.DebuggerTypeProxy(typeof(FunctionCovarianceNDebugTypeProxy))]
      [global::System.Serializable()]
      [global::System.Runtime.CompilerServices.SpecialName()]
      public class FunctionCovarianceN : stmt {
        /// <summary>
        /// Hidden from the debugger; readonly, so it is fixed once the node is built.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly global::Microsoft.FSharp.Core.Unit item;

        /// <summary>
        /// Tag 120 passed to stmt; together with the mapping below, it is the case's identity.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        internal FunctionCovarianceN(global::Microsoft.FSharp.Core.Unit item) : base(120) {
          this.item = item;
        }

        /// <summary>
        /// Case 120, field 0, matching the constructor value.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 120, 0)]
        public global::Microsoft.FSharp.Core.Unit Item {
          [global::System.Diagnostics.DebuggerNonUserCode()]
          get { return this.item; }
        }
      }

      /// <summary>
      /// Crossjoin node with a Unit payload. Like the other cases, its display text comes from
      /// __DebugDisplay and its expanded view from its own proxy type.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [global::System.Diagnostics.DebuggerTypeProxy(typeof(FunctionCrossjoinDebugTypeProxy))]
      [global::System.Serializable()]
      [global::System.Runtime.CompilerServices.SpecialName()]
      public class FunctionCrossjoin : stmt {
        /// <summary>
        /// Holds the Unit payload; readonly, so it never changes after construction.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly global::Microsoft.FSharp.Core.Unit item;

        /// <summary>
        /// Tag 121 = 117 + 4, the fifth class counted from FunctionCount.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        internal FunctionCrossjoin(global::Microsoft.FSharp.Core.Unit item) : base(121) {
          this.item = item;
        }

        /// <summary>
        /// Marks Item as field 0 of case 121 so F# reflection can read the payload from this
        /// getter.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 121, 0)]
        public global::Microsoft.FSharp.Core.Unit Item {
          [global::System.Diagnostics.DebuggerNonUserCode()]
          get { return this.item; }
        }
      }

      /// <summary>
      /// Node for the Current case, with one Unit field and its own debugger proxy.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [global::System.Diagnostics.DebuggerTypeProxy(typeof(FunctionCurrentDebugTypeProxy))]
      [global::System.Serializable()]
      [global::System.Runtime.CompilerServices.SpecialName()]
      public class FunctionCurrent : stmt {
        /// <summary>
        /// Not shown in debugger windows, leaving Item as the visible member.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly global::Microsoft.FSharp.Core.Unit item;

        /// <summary>
        /// Tag 122 is handed to stmt; outside code cannot reach this internal constructor.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        internal FunctionCurrent(global::Microsoft.FSharp.Core.Unit item) : base(122) {
          this.item = item;
        }

        /// <summary>
        /// Mapping for case 122, index 0.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 122, 0)]
        public global::Microsoft.FSharp.Core.Unit Item {
          [global::System.Diagnostics.DebuggerNonUserCode()]
          get { return this.item; }
        }
      }

      /// <summary>
      /// A distinct case from FunctionCurrent, told apart only by tag, 123 against 122, since
      /// neither carries data.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [global::System.Diagnostics.DebuggerTypeProxy(typeof(FunctionCurrentMemberDebugTypeProxy))]
      [global::System.Serializable()]
      [global::System.Runtime.CompilerServices.SpecialName()]
      public class FunctionCurrentMember : stmt {
        /// <summary>
        /// Readonly Unit field; it may hold null, as F# uses null for its unit value.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly global::Microsoft.FSharp.Core.Unit item;

        /// <summary>
        /// Tag 123 = 116 + 7.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        internal FunctionCurrentMember(global::Microsoft.FSharp.Core.Unit item) : base(123) {
          this.item = item;
        }

        /// <summary>
        /// Reflection maps case 123's single field to this property.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 123, 0)]
        public global::Microsoft.FSharp.Core.Unit Item {
          [global::System.Diagnostics.DebuggerNonUserCode()]
          get { return this.item; }
        }
      }

      /// <summary>
      /// CurrentOrdinal node; the same Unit-only layout as its neighbours.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [global::System.Diagnostics.DebuggerTypeProxy(typeof(FunctionCurrentOrdinalDebugTypeProxy))]
      [global::System.Serializable()]
      [global::System.Runtime.CompilerServices.SpecialName()]
      public class FunctionCurrentOrdinal : stmt {
        /// <summary>
        /// Debugger-hidden backing field for Item.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly global::Microsoft.FSharp.Core.Unit item;

        /// <summary>
        /// Tag 124 goes to the stmt base; keep it in step with the mapping on Item.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        internal FunctionCurrentOrdinal(global::Microsoft.FSharp.Core.Unit item) : base(124) {
          this.item = item;
        }

        /// <summary>
        /// Case 124, field 0.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 124, 0)]
        public global::Microsoft.FSharp.Core.Unit Item {
          [global::System.Diagnostics.DebuggerNonUserCode()]
          get { return this.item; }
        }
      }

      /// <summary>
      /// CustomData node whose payload is Unit, so building it stores no custom data in this
      /// object.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [global::System.Diagnostics.DebuggerTypeProxy(typeof(FunctionCustomDataDebugTypeProxy))]
      [global::System.Serializable()]
      [global::System.Runtime.CompilerServices.SpecialName()]
      public class FunctionCustomData : stmt {
        /// <summary>
        /// Set once in the constructor and never changed afterwards.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly global::Microsoft.FSharp.Core.Unit item;

        /// <summary>
        /// Tag 125 = 117 + 8.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        internal FunctionCustomData(global::Microsoft.FSharp.Core.Unit item) : base(125) {
          this.item = item;
        }

        /// <summary>
        /// Mapping for case 125; index 0 is the only field.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 125, 0)]
        public global::Microsoft.FSharp.Core.Unit Item {
          [global::System.Diagnostics.DebuggerNonUserCode()]
          get { return this.item; }
        }
      }

      /// <summary>
      /// CustomRollup node. It is separate from FunctionCustomRollupProperties, which follows with
      /// the next tag.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [global::System.Diagnostics.DebuggerTypeProxy(typeof(FunctionCustomRollupDebugTypeProxy))]
      [global::System.Serializable()]
      [global::System.Runtime.CompilerServices.SpecialName()]
      public class FunctionCustomRollup : stmt {
        /// <summary>
        /// Unit payload, hidden from the debugger.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly global::Microsoft.FSharp.Core.Unit item;

        /// <summary>
        /// Tag 126 is passed to stmt.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        internal FunctionCustomRollup(global::Microsoft.FSharp.Core.Unit item) : base(126) {
          this.item = item;
        }

        /// <summary>
        /// Case 126, field 0, equal to the constructor's tag.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 126, 0)]
        public global::Microsoft.FSharp.Core.Unit Item {
          [global::System.Diagnostics.DebuggerNonUserCode()]
          get { return this.item; }
        }
      }

      /// <summary>
      /// CustomRollupProperties node, one tag above FunctionCustomRollup.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [global::System.Diagnostics.DebuggerTypeProxy(typeof(FunctionCustomRollupPropertiesDebugTypeProxy))]
      [global::System.Serializable()]
      [global::System.Runtime.CompilerServices.SpecialName()]
      public class FunctionCustomRollupProperties : stmt {
        /// <summary>
        /// Readonly Unit store for this case.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly global::Microsoft.FSharp.Core.Unit item;

        /// <summary>
        /// Tag 127 = 126 + 1, continuing the one-per-class sequence.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        internal FunctionCustomRollupProperties(global::Microsoft.FSharp.Core.Unit item) : base(127) {
          this.item = item;
        }

        /// <summary>
        /// Case 127's single field, index 0.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 127, 0)]
        public global::Microsoft.FSharp.Core.Unit Item {
          [global::System.Diagnostics.DebuggerNonUserCode()]
          get { return this.item; }
        }
      }

      /// <summary>
      /// DataMember node with a Unit-only payload and its own proxy type.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [global::System.Diagnostics.DebuggerTypeProxy(typeof(FunctionDataMemberDebugTypeProxy))]
      [global::System.Serializable()]
      [global::System.Runtime.CompilerServices.SpecialName()]
      public class FunctionDataMember : stmt {
        /// <summary>
        /// Hidden from debugger windows; it is read through Item.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly global::Microsoft.FSharp.Core.Unit item;

        /// <summary>
        /// Tag 128 = 116 + 12.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        internal FunctionDataMember(global::Microsoft.FSharp.Core.Unit item) : base(128) {
          this.item = item;
        }

        /// <summary>
        /// Maps field 0 of case 128 to this getter.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 128, 0)]
        public global::Microsoft.FSharp.Core.Unit Item {
          [global::System.Diagnostics.DebuggerNonUserCode()]
          get { return this.item; }
        }
      }

      /// <summary>
      /// DefaultMember node; it stores nothing beyond its case identity.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [global::System.Diagnostics.DebuggerTypeProxy(typeof(FunctionDefaultMemberDebugTypeProxy))]
      [global::System.Serializable()]
      [global::System.Runtime.CompilerServices.SpecialName()]
      public class FunctionDefaultMember : stmt {
        /// <summary>
        /// Backing field; with type Unit, it adds no distinguishing data.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly global::Microsoft.FSharp.Core.Unit item;

        /// <summary>
        /// Tag 129 is handed to stmt.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        internal FunctionDefaultMember(global::Microsoft.FSharp.Core.Unit item) : base(129) {
          this.item = item;
        }

        /// <summary>
        /// Case 129, field 0.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 129, 0)]
        public global::Microsoft.FSharp.Core.Unit Item {
          [global::System.Diagnostics.DebuggerNonUserCode()]
          get { return this.item; }
        }
      }

      /// <summary>
      /// Descendants node with a Unit payload.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [global::System.Diagnostics.DebuggerTypeProxy(typeof(FunctionDescendantsDebugTypeProxy))]
      [global::System.Serializable()]
      [global::System.Runtime.CompilerServices.SpecialName()]
      public class FunctionDescendants : stmt {
        /// <summary>
        /// Debugger-hidden and readonly.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly global::Microsoft.FSharp.Core.Unit item;

        /// <summary>
        /// Tag 130 = 117 + 13.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        internal FunctionDescendants(global::Microsoft.FSharp.Core.Unit item) : base(130) {
          this.item = item;
        }

        /// <summary>
        /// Mapping for case 130.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 130, 0)]
        public global::Microsoft.FSharp.Core.Unit Item {
          [global::System.Diagnostics.DebuggerNonUserCode()]
          get { return this.item; }
        }
      }

      /// <summary>
      /// Dimension node. FunctionDimensions follows as a separate case, told apart only by tag, 132
      /// against 131.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [global::System.Diagnostics.DebuggerTypeProxy(typeof(FunctionDimensionDebugTypeProxy))]
      [global::System.Serializable()]
      [global::System.Runtime.CompilerServices.SpecialName()]
      public class FunctionDimension : stmt {
        /// <summary>
        /// Unit payload, set only here in construction.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly global::Microsoft.FSharp.Core.Unit item;

        /// <summary>
        /// Tag 131 goes to stmt.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        internal FunctionDimension(global::Microsoft.FSharp.Core.Unit item) : base(131) {
          this.item = item;
        }

        /// <summary>
        /// Case 131, index 0.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 131, 0)]
        public global::Microsoft.FSharp.Core.Unit Item {
          [global::System.Diagnostics.DebuggerNonUserCode()]
          get { return this.item; }
        }
      }

      /// <summary>
      /// Dimensions node, the plural counterpart placed one tag after FunctionDimension.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [global::System.Diagnostics.DebuggerTypeProxy(typeof(FunctionDimensionsDebugTypeProxy))]
      [global::System.Serializable()]
      [global::System.Runtime.CompilerServices.SpecialName()]
      public class FunctionDimensions : stmt {
        /// <summary>
        /// Hidden backing field for Item.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly global::Microsoft.FSharp.Core.Unit item;

        /// <summary>
        /// Tag 132 = 131 + 1.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        internal FunctionDimensions(global::Microsoft.FSharp.Core.Unit item) : base(132) {
          this.item = item;
        }

        /// <summary>
        /// Maps field 0 of case 132.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 132, 0)]
        public global::Microsoft.FSharp.Core.Unit Item {
          [global::System.Diagnostics.DebuggerNonUserCode()]
          get { return this.item; }
        }
      }

      /// <summary>
      /// Distinct node. FunctionDistinctCount follows with tag 134.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [global::System.Diagnostics.DebuggerTypeProxy(typeof(FunctionDistinctDebugTypeProxy))]
      [global::System.Serializable()]
      [global::System.Runtime.CompilerServices.SpecialName()]
      public class FunctionDistinct : stmt {
        /// <summary>
        /// Readonly Unit field, hidden from the debugger.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly global::Microsoft.FSharp.Core.Unit item;

        /// <summary>
        /// Tag 133 passed to the base.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        internal FunctionDistinct(global::Microsoft.FSharp.Core.Unit item) : base(133) {
          this.item = item;
        }

        /// <summary>
        /// Case 133, field 0, matching the constructor.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 133, 0)]
        public global::Microsoft.FSharp.Core.Unit Item {
          [global::System.Diagnostics.DebuggerNonUserCode()]
          get { return this.item; }
        }
      }

      /// <summary>
      /// DistinctCount node, another case that carries only Unit.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [global::System.Diagnostics.DebuggerTypeProxy(typeof(FunctionDistinctCountDebugTypeProxy))]
      [global::System.Serializable()]
      [global::System.Runtime.CompilerServices.SpecialName()]
      public class FunctionDistinctCount : stmt {
        /// <summary>
        /// Backing store for Item; it never changes after construction.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly global::Microsoft.FSharp.Core.Unit item;

        /// <summary>
        /// Tag 134 = 116 + 18.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        internal FunctionDistinctCount(global::Microsoft.FSharp.Core.Unit item) : base(134) {
          this.item = item;
        }

        /// <summary>
        /// Mapping for case 134.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 134, 0)]
        public global::Microsoft.FSharp.Core.Unit Item {
          [global::System.Diagnostics.DebuggerNonUserCode()]
          get { return this.item; }
        }
      }

      /// <summary>
      /// DrilldownLevel node, the first of three adjacent cases whose names share the
      /// DrilldownLevel prefix.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [global::System.Diagnostics.DebuggerTypeProxy(typeof(FunctionDrilldownLevelDebugTypeProxy))]
      [global::System.Serializable()]
      [global::System.Runtime.CompilerServices.SpecialName()]
      public class FunctionDrilldownLevel : stmt {
        /// <summary>
        /// Debugger-hidden Unit payload.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly global::Microsoft.FSharp.Core.Unit item;

        /// <summary>
        /// Tag 135; Bottom and Top follow at 136 and 137.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        internal FunctionDrilldownLevel(global::Microsoft.FSharp.Core.Unit item) : base(135) {
          this.item = item;
        }

        /// <summary>
        /// Case 135's single field.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 135, 0)]
        public global::Microsoft.FSharp.Core.Unit Item {
          [global::System.Diagnostics.DebuggerNonUserCode()]
          get { return this.item; }
        }
      }

      /// <summary>
      /// DrilldownLevelBottom node; the same shape as DrilldownLevel, with its own tag and proxy.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [global::System.Diagnostics.DebuggerTypeProxy(typeof(FunctionDrilldownLevelBottomDebugTypeProxy))]
      [global::System.Serializable()]
      [global::System.Runtime.CompilerServices.SpecialName()]
      public class FunctionDrilldownLevelBottom : stmt {
        /// <summary>
        /// Readonly Unit field.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly global::Microsoft.FSharp.Core.Unit item;

        /// <summary>
        /// Tag 136 = 135 + 1.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        internal FunctionDrilldownLevelBottom(global::Microsoft.FSharp.Core.Unit item) : base(136) {
          this.item = item;
        }

        /// <summary>
        /// Maps field 0 of case 136 to this property.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 136, 0)]
        public global::Microsoft.FSharp.Core.Unit Item {
          [global::System.Diagnostics.DebuggerNonUserCode()]
          get { return this.item; }
        }
      }

      /// <summary>
      /// DrilldownLevelTop node, the last case in this run.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [global::System.Diagnostics.DebuggerTypeProxy(typeof(FunctionDrilldownLevelTopDebugTypeProxy))]
      [global::System.Serializable()]
      [global::System.Runtime.CompilerServices.SpecialName()]
      public class FunctionDrilldownLevelTop : stmt {
        /// <summary>
        /// Hidden from the debugger and set once, like every item field in this run.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly global::Microsoft.FSharp.Core.Unit item;

        /// <summary>
        /// Tag 137 = 117 + 20, as the 21st class counted from FunctionCount. This is the highest
        /// tag given in this run.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        internal FunctionDrilldownLevelTop(global::Microsoft.FSharp.Core.Unit item) : base(137) {
          // Stores the unit value. The object's identity as this case comes entirely from the 137
          // passed above.
          this.item = item;
        }

        /// <summary>
        /// Case 137, field 0. It must equal the constructor's 137 for F# reflection to match this
        /// node to its case.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 137, 0)]
        public global::Microsoft.FSharp.Core.Unit Item {
          // Non-user code, so the debugger steps over this getter.
          [global::System.Diagnostics.DebuggerNonUserCode()]
          get { return this.item; }
        }
      }
    }
  }
}
