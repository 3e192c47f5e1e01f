/*
 * Defines twenty-two cases of the Ast.stmt union, from FunctionIsLeaf to FunctionLinRegR2. Each
 * case is a nested subclass of stmt that holds only a Microsoft.FSharp.Core.Unit payload, so cases
 * are told apart by their type and by the number each passes to the stmt constructor, not by data.
 * The numbers run from 160 to 181 in declaration order. Each class repeats its number in a
 * CompilationMapping attribute that marks Item as field 0 of that union variant, and FSharp.Core
 * reflection reads that attribute to find the payload. The debugger attributes send display to
 * __DebugDisplay and to the proxy type each class names, hide the raw field, and mark the
 * accessors as non-user code.
 */
namespace Pelvazo.Mdx.Parser
{
  using System;
  using System.Collections;
  using System.Runtime.CompilerServices;
  using Microsoft.FSharp.Core;
  using Microsoft.FSharp.Reflection;

  public static partial class Ast
  {
    public abstract partial class stmt : IEquatable<stmt>, IStructuralEquatable, IComparable<stmt>, IComparable, IStructuralComparable
    {
      /// <summary>
      /// Variant 160, the lowest number in this group. Its payload is Unit, which has a single
      /// meaningful value, so all FunctionIsLeaf instances carry the same data and differ from the
      /// other cases only by type.
      /// </summary>
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(stmt.ase))]
      [Serializable]
      public class FunctionIsLeaf : stmt
      {
        /// <summary>
        /// Backing store for Item. It is readonly, so it is written once in the constructor. It is
        /// also hidden from the debugger's variable view, so only the Item property appears there.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly Microsoft.FSharp.Core.Unit item;

        /// <summary>
        /// Internal, so only code in this assembly can build the case. The 160 passed to the stmt
        /// base is the same number the mapping attribute on Item uses; keep the two equal if either
        /// is edited.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        internal FunctionIsLeaf(Microsoft.FSharp.Core.Unit item) : base(160)
        {
          this.item = item;
        }

        /// <summary>
        /// Marks Item as field index 0 of variant 160 for FSharp.Core reflection. A case with a
        /// single field always uses index 0.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 160, 0)]
        [System.Diagnostics.DebuggerNonUserCode]
        public Microsoft.FSharp.Core.Unit Item
        {
          // DebuggerNonUserCode lets the debugger step over this accessor when only user code is
          // being debugged.
          [System.Diagnostics.DebuggerNonUserCode] get
          {
            // Returns whatever was stored at construction, with no check or transformation.
            return this.item;
          }
        }
      }
      /// <summary>
      /// Variant 161. It has the same shape as FunctionIsLeaf; its debugger view comes from the
      /// type named in DebuggerTypeProxy.
      /// </summary>
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(stmt.asf))]
      [Serializable]
      public class FunctionIsSibling : stmt
      {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly Microsoft.FSharp.Core.Unit item;

        /// <summary>
        /// Uses 161 here and in the attribute on Item below. If only one of them is changed, the
        /// base's number and the reflected variant number for this case disagree.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        internal FunctionIsSibling(Microsoft.FSharp.Core.Unit item) : base(161)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 161, 0)]
        [System.Diagnostics.DebuggerNonUserCode]
        public Microsoft.FSharp.Core.Unit Item
        {
          [System.Diagnostics.DebuggerNonUserCode] get
          {
            return this.item;
          }
        }
      }
      /// <summary>
      /// Variant 162. The class name and its Item property are unrelated: Item is the Unit payload,
      /// as on every case in this group.
      /// </summary>
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(stmt.asg))]
      [Serializable]
      public class FunctionItem : stmt
      {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly Microsoft.FSharp.Core.Unit item;

        /// <summary>
        /// Passes 162 to the base. The constructor does nothing else, so building a FunctionItem
        /// cannot fail here for any argument.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        internal FunctionItem(Microsoft.FSharp.Core.Unit item) : base(162)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 162, 0)]
        [System.Diagnostics.DebuggerNonUserCode]
        public Microsoft.FSharp.Core.Unit Item
        {
          [System.Diagnostics.DebuggerNonUserCode] get
          {
            return this.item;
          }
        }
      }
      /// <summary>
      /// Variant 163. Serializable marks the type for runtime serialization. Apart from what stmt
      /// holds, its only instance state is the readonly Unit field.
      /// </summary>
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(stmt.ash))]
      [Serializable]
      public class FunctionKey : stmt
      {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly Microsoft.FSharp.Core.Unit item;

        [System.Diagnostics.DebuggerNonUserCode]
        internal FunctionKey(Microsoft.FSharp.Core.Unit item) : base(163)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 163, 0)]
        [System.Diagnostics.DebuggerNonUserCode]
        public Microsoft.FSharp.Core.Unit Item
        {
          [System.Diagnostics.DebuggerNonUserCode] get
          {
            return this.item;
          }
        }
      }
      /// <summary>
      /// Variant 164, the first of six KPI cases. They are declared one after another, so their
      /// numbers run without a break from 164 to 169.
      /// </summary>
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(stmt.asi))]
      [Serializable]
      public class FunctionKPIGoal : stmt
      {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly Microsoft.FSharp.Core.Unit item;

        /// <summary>
        /// Like every constructor in this group, it stores its argument without validating it.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        internal FunctionKPIGoal(Microsoft.FSharp.Core.Unit item) : base(164)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 164, 0)]
        [System.Diagnostics.DebuggerNonUserCode]
        public Microsoft.FSharp.Core.Unit Item
        {
          [System.Diagnostics.DebuggerNonUserCode] get
          {
            return this.item;
          }
        }
      }
      /// <summary>
      /// Variant 165, the second KPI case, with the same single Unit field.
      /// </summary>
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(stmt.asj))]
      [Serializable]
      public class FunctionKPIStatus : stmt
      {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly Microsoft.FSharp.Core.Unit item;

        [System.Diagnostics.DebuggerNonUserCode]
        internal FunctionKPIStatus(Microsoft.FSharp.Core.Unit item) : base(165)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 165, 0)]
        [System.Diagnostics.DebuggerNonUserCode]
        public Microsoft.FSharp.Core.Unit Item
        {
          [System.Diagnostics.DebuggerNonUserCode] get
          {
            return this.item;
          }
        }
      }
      /// <summary>
      /// Variant 166, the third KPI case.
      /// </summary>
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(stmt.ask))]
      [Serializable]
      public class FunctionKPITrend : stmt
      {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly Microsoft.FSharp.Core.Unit item;

        [System.Diagnostics.DebuggerNonUserCode]
        internal FunctionKPITrend(Microsoft.FSharp.Core.Unit item) : base(166)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 166, 0)]
        [System.Diagnostics.DebuggerNonUserCode]
        public Microsoft.FSharp.Core.Unit Item
        {
          [System.Diagnostics.DebuggerNonUserCode] get
          {
            return this.item;
          }
        }
      }
      /// <summary>
      /// Variant 167, the fourth KPI case.
      /// </summary>
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(stmt.asl))]
      [Serializable]
      public class FunctionKPIWeight : stmt
      {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly Microsoft.FSharp.Core.Unit item;

        [System.Diagnostics.DebuggerNonUserCode]
        internal FunctionKPIWeight(Microsoft.FSharp.Core.Unit item) : base(167)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 167, 0)]
        [System.Diagnostics.DebuggerNonUserCode]
        public Microsoft.FSharp.Core.Unit Item
        {
          [System.Diagnostics.DebuggerNonUserCode] get
          {
            return this.item;
          }
        }
      }
      /// <summary>
      /// Variant 168. It is declared after FunctionKPIWeight, which shows that the numbers follow
      /// declaration position and not alphabetical order.
      /// </summary>
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(stmt.asm))]
      [Serializable]
      public class FunctionKPICurrentTimeMember : stmt
      {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly Microsoft.FSharp.Core.Unit item;

        [System.Diagnostics.DebuggerNonUserCode]
        internal FunctionKPICurrentTimeMember(Microsoft.FSharp.Core.Unit item) : base(168)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 168, 0)]
        [System.Diagnostics.DebuggerNonUserCode]
        public Microsoft.FSharp.Core.Unit Item
        {
          [System.Diagnostics.DebuggerNonUserCode] get
          {
            return this.item;
          }
        }
      }
      /// <summary>
      /// Variant 169, the last of the KPI run. The next case, FunctionLag, continues at 170.
      /// </summary>
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(stmt.asn))]
      [Serializable]
      public class FunctionKPIValue : stmt
      {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly Microsoft.FSharp.Core.Unit item;

        [System.Diagnostics.DebuggerNonUserCode]
        internal FunctionKPIValue(Microsoft.FSharp.Core.Unit item) : base(169)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 169, 0)]
        [System.Diagnostics.DebuggerNonUserCode]
        public Microsoft.FSharp.Core.Unit Item
        {
          [System.Diagnostics.DebuggerNonUserCode] get
          {
            return this.item;
          }
        }
      }
      /// <summary>
      /// Variant 170. Its debugger display text comes from __DebugDisplay, and the nq specifier
      /// shows that text without surrounding quotes.
      /// </summary>
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(stmt.aso))]
      [Serializable]
      public class FunctionLag : stmt
      {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly Microsoft.FSharp.Core.Unit item;

        [System.Diagnostics.DebuggerNonUserCode]
        internal FunctionLag(Microsoft.FSharp.Core.Unit item) : base(170)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 170, 0)]
        [System.Diagnostics.DebuggerNonUserCode]
        public Microsoft.FSharp.Core.Unit Item
        {
          [System.Diagnostics.DebuggerNonUserCode] get
          {
            return this.item;
          }
        }
      }
      /// <summary>
      /// Variant 171. It comes before FunctionLastChild (172) even though it sorts after it
      /// alphabetically. The numbers are written as literals, so a case inserted here needs a
      /// number chosen by hand; the later numbers would not move on their own.
      /// </summary>
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(stmt.asp))]
      [Serializable]
      public class FunctionLevels : stmt
      {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly Microsoft.FSharp.Core.Unit item;

        /// <summary>
        /// Base number 171, matching the mapping attribute on Item below.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        internal FunctionLevels(Microsoft.FSharp.Core.Unit item) : base(171)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 171, 0)]
        [System.Diagnostics.DebuggerNonUserCode]
        public Microsoft.FSharp.Core.Unit Item
        {
          [System.Diagnostics.DebuggerNonUserCode] get
          {
            return this.item;
          }
        }
      }
      /// <summary>
      /// Variant 172.
      /// </summary>
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(stmt.asq))]
      [Serializable]
      public class FunctionLastChild : stmt
      {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly Microsoft.FSharp.Core.Unit item;

        [System.Diagnostics.DebuggerNonUserCode]
        internal FunctionLastChild(Microsoft.FSharp.Core.Unit item) : base(172)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 172, 0)]
        [System.Diagnostics.DebuggerNonUserCode]
        public Microsoft.FSharp.Core.Unit Item
        {
          [System.Diagnostics.DebuggerNonUserCode] get
          {
            return this.item;
          }
        }
      }
      /// <summary>
      /// Variant 173.
      /// </summary>
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(stmt.asr))]
      [Serializable]
      public class FunctionLastPeriods : stmt
      {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly Microsoft.FSharp.Core.Unit item;

        [System.Diagnostics.DebuggerNonUserCode]
        internal FunctionLastPeriods(Microsoft.FSharp.Core.Unit item) : base(173)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 173, 0)]
        [System.Diagnostics.DebuggerNonUserCode]
        public Microsoft.FSharp.Core.Unit Item
        {
          [System.Diagnostics.DebuggerNonUserCode] get
          {
            return this.item;
          }
        }
      }
      /// <summary>
      /// Variant 174. It takes the same Unit-only form as FunctionIsSibling, and each has its own
      /// number.
      /// </summary>
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(stmt.ass))]
      [Serializable]
      public class FunctionLastSibling : stmt
      {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly Microsoft.FSharp.Core.Unit item;

        [System.Diagnostics.DebuggerNonUserCode]
        internal FunctionLastSibling(Microsoft.FSharp.Core.Unit item) : base(174)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 174, 0)]
        [System.Diagnostics.DebuggerNonUserCode]
        public Microsoft.FSharp.Core.Unit Item
        {
          [System.Diagnostics.DebuggerNonUserCode] get
          {
            return this.item;
          }
        }
      }
      /// <summary>
      /// Variant 175.
      /// </summary>
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(stmt.ast))]
      [Serializable]
      public class FunctionLead : stmt
      {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly Microsoft.FSharp.Core.Unit item;

        [System.Diagnostics.DebuggerNonUserCode]
        internal FunctionLead(Microsoft.FSharp.Core.Unit item) : base(175)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 175, 0)]
        [System.Diagnostics.DebuggerNonUserCode]
        public Microsoft.FSharp.Core.Unit Item
        {
          [System.Diagnostics.DebuggerNonUserCode] get
          {
            return this.item;
          }
        }
      }
      /// <summary>
      /// Variant 176.
      /// </summary>
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(stmt.asu))]
      [Serializable]
      public class FunctionLeaves : stmt
      {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly Microsoft.FSharp.Core.Unit item;

        [System.Diagnostics.DebuggerNonUserCode]
        internal FunctionLeaves(Microsoft.FSharp.Core.Unit item) : base(176)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 176, 0)]
        [System.Diagnostics.DebuggerNonUserCode]
        public Microsoft.FSharp.Core.Unit Item
        {
          [System.Diagnostics.DebuggerNonUserCode] get
          {
            return this.item;
          }
        }
      }
      /// <summary>
      /// Variant 177. It is a separate case from FunctionLevels (171), with its own type and
      /// number, even though the names differ by one letter.
      /// </summary>
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(stmt.asv))]
      [Serializable]
      public class FunctionLevel : stmt
      {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly Microsoft.FSharp.Core.Unit item;

        /// <summary>
        /// Passes 177 to the base. Mixing this number up with FunctionLevels' 171 would make the
        /// two cases indistinguishable by number.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        internal FunctionLevel(Microsoft.FSharp.Core.Unit item) : base(177)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 177, 0)]
        [System.Diagnostics.DebuggerNonUserCode]
        public Microsoft.FSharp.Core.Unit Item
        {
          [System.Diagnostics.DebuggerNonUserCode] get
          {
            return this.item;
          }
        }
      }
      /// <summary>
      /// Variant 178.
      /// </summary>
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(stmt.asw))]
      [Serializable]
      public class FunctionLinkMember : stmt
      {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly Microsoft.FSharp.Core.Unit item;

        [System.Diagnostics.DebuggerNonUserCode]
        internal FunctionLinkMember(Microsoft.FSharp.Core.Unit item) : base(178)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 178, 0)]
        [System.Diagnostics.DebuggerNonUserCode]
        public Microsoft.FSharp.Core.Unit Item
        {
          [System.Diagnostics.DebuggerNonUserCode] get
          {
            return this.item;
          }
        }
      }
      /// <summary>
      /// Variant 179, the first of three LinReg cases, which are numbered 179 to 181.
      /// </summary>
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(stmt.asx))]
      [Serializable]
      public class FunctionLinRegIntercept : stmt
      {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly Microsoft.FSharp.Core.Unit item;

        [System.Diagnostics.DebuggerNonUserCode]
        internal FunctionLinRegIntercept(Microsoft.FSharp.Core.Unit item) : base(179)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 179, 0)]
        [System.Diagnostics.DebuggerNonUserCode]
        public Microsoft.FSharp.Core.Unit Item
        {
          [System.Diagnostics.DebuggerNonUserCode] get
          {
            return this.item;
          }
        }
      }
      /// <summary>
      /// Variant 180, the middle LinReg case.
      /// </summary>
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(stmt.asy))]
      [Serializable]
      public class FunctionLinRegPoint : stmt
      {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly Microsoft.FSharp.Core.Unit item;

        [System.Diagnostics.DebuggerNonUserCode]
        internal FunctionLinRegPoint(Microsoft.FSharp.Core.Unit item) : base(180)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 180, 0)]
        [System.Diagnostics.DebuggerNonUserCode]
        public Microsoft.FSharp.Core.Unit Item
        {
          [System.Diagnostics.DebuggerNonUserCode] get
          {
            return this.item;
          }
        }
      }
      /// <summary>
      /// Variant 181, the highest number in this group. It is the twenty-second class, and 160 + 21
      /// = 181, so each case's number equals 160 plus its zero-based position here, with no gaps.
      /// </summary>
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(stmt.asz))]
      [Serializable]
      public class FunctionLinRegR2 : stmt
      {
        /// <summary>
        /// Readonly and hidden from the debugger, like the field on every other case.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly Microsoft.FSharp.Core.Unit item;

        /// <summary>
        /// The last constructor in the sequence. It passes 181, which must match the variant number
        /// in the attribute below.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        internal FunctionLinRegR2(Microsoft.FSharp.Core.Unit item) : base(181)
        {
          this.item = item;
        }

        /// <summary>
        /// Field index 0 of variant 181. This is the pairing FSharp.Core reflection uses to reach
        /// the Unit payload.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 181, 0)]
        [System.Diagnostics.DebuggerNonUserCode]
        public Microsoft.FSharp.Core.Unit Item
        {
          // Marked as non-user code so that stepping skips it.
          [System.Diagnostics.DebuggerNonUserCode] get
          {
            // Hands back the stored Unit value unchanged.
            return this.item;
          }
        }
      }
    }
  }
}
