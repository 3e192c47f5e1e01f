/*
 * Defines twenty-two case classes nested in stmt, from FunctionLinRegSlope through FunctionParent,
 * each deriving from stmt and carrying one FSharp.Core Unit payload. Because the payload carries
 * nothing, a case is told apart only by its class and by the integer tag it passes to the stmt
 * constructor. Tags run consecutively from 182 to 203 in declaration order. Each class repeats its
 * own tag in the CompilationMapping attribute on Item, so F# reflection sees Item as field 0 of
 * that case. Constructors are internal, so only code in this assembly creates instances, and no
 * member here changes one after construction.
 */
using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace Pelvazo.Mdx.Parser
{
  public static partial class Ast
  {
    public abstract partial class stmt
    {
      /// <summary>
      /// Case with tag 182. The debugger shows it through the instance's __DebugDisplay() text, and
      /// nq drops the quotes around that text. Serializable lets formatters that honor the
      /// attribute write out the readonly item field.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class FunctionLinRegSlope : stmt
      {
        /// <summary>
        /// Hidden from debugger variable windows, so only the display text and Item appear. It
        /// holds the unit payload given to the constructor and is never reassigned.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Unit item;

        /// <summary>
        /// Internal, so only this assembly builds the case. The 182 passed to base matches the tag
        /// in the CompilationMapping on Item, and every class in this file keeps those two numbers
        /// equal.
        /// </summary>
        [DebuggerNonUserCode]
        internal FunctionLinRegSlope(Unit item) : base(182)
        {
          this.item = item;
        }

        /// <summary>
        /// Marks Item as field index 0 of case 182, its only field, exposed read-only.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 182, 0)]
        [DebuggerNonUserCode]
        public Unit Item
        {
          [DebuggerNonUserCode]
          get { return item; }
        }
      }

      /// <summary>
      /// Same shape as FunctionLinRegSlope but tagged 183, the next value in the consecutive run.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class FunctionLinRegVariance : stmt
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Unit item;

        /// <summary>
        /// Passes tag 183 to stmt, which is the value repeated in the mapping attribute below.
        /// </summary>
        [DebuggerNonUserCode]
        internal FunctionLinRegVariance(Unit item) : base(183)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 183, 0)]
        [DebuggerNonUserCode]
        public Unit Item
        {
          [DebuggerNonUserCode]
          get { return item; }
        }
      }

      /// <summary>
      /// Case tagged 184, again with a unit payload, so two instances differ only in reference
      /// identity.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class FunctionLookupCube : stmt
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Unit item;

        /// <summary>
        /// Tag 184 goes to the base constructor; if this number is changed, change it on Item as
        /// well.
        /// </summary>
        [DebuggerNonUserCode]
        internal FunctionLookupCube(Unit item) : base(184)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 184, 0)]
        [DebuggerNonUserCode]
        public Unit Item
        {
          [DebuggerNonUserCode]
          get { return item; }
        }
      }

      /// <summary>
      /// Case tagged 185 with the same single unit field.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class FunctionMax : stmt
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Unit item;

        /// <summary>
        /// Hands 185 to stmt; the payload is stored as given.
        /// </summary>
        [DebuggerNonUserCode]
        internal FunctionMax(Unit item) : base(185)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 185, 0)]
        [DebuggerNonUserCode]
        public Unit Item
        {
          [DebuggerNonUserCode]
          get { return item; }
        }
      }

      /// <summary>
      /// Case tagged 186; its name is longer but its layout matches every other case here.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class FunctionMeasureGroupMeasures : stmt
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Unit item;

        /// <summary>
        /// Tag 186 for the base, mirrored by the CompilationMapping on Item.
        /// </summary>
        [DebuggerNonUserCode]
        internal FunctionMeasureGroupMeasures(Unit item) : base(186)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 186, 0)]
        [DebuggerNonUserCode]
        public Unit Item
        {
          [DebuggerNonUserCode]
          get { return item; }
        }
      }

      /// <summary>
      /// Case tagged 187.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class FunctionMedian : stmt
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Unit item;

        /// <summary>
        /// Supplies 187 to stmt and keeps the unit argument in item.
        /// </summary>
        [DebuggerNonUserCode]
        internal FunctionMedian(Unit item) : base(187)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 187, 0)]
        [DebuggerNonUserCode]
        public Unit Item
        {
          [DebuggerNonUserCode]
          get { return item; }
        }
      }

      /// <summary>
      /// Case tagged 188, following FunctionMedian in the sequence.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class FunctionMembers : stmt
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Unit item;

        /// <summary>
        /// Passes 188 upward; the readonly field makes the instance immutable after this body runs.
        /// </summary>
        [DebuggerNonUserCode]
        internal FunctionMembers(Unit item) : base(188)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 188, 0)]
        [DebuggerNonUserCode]
        public Unit Item
        {
          [DebuggerNonUserCode]
          get { return item; }
        }
      }

      /// <summary>
      /// Case tagged 189.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class FunctionMemberToStr : stmt
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Unit item;

        /// <summary>
        /// Tag 189 for the base, matched by field index 0 of case 189 on Item.
        /// </summary>
        [DebuggerNonUserCode]
        internal FunctionMemberToStr(Unit item) : base(189)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 189, 0)]
        [DebuggerNonUserCode]
        public Unit Item
        {
          [DebuggerNonUserCode]
          get { return item; }
        }
      }

      /// <summary>
      /// Case tagged 190.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class FunctionMemberTranslation : stmt
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Unit item;

        /// <summary>
        /// Stores the unit argument after the base call with 190 has run.
        /// </summary>
        [DebuggerNonUserCode]
        internal FunctionMemberTranslation(Unit item) : base(190)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 190, 0)]
        [DebuggerNonUserCode]
        public Unit Item
        {
          [DebuggerNonUserCode]
          get { return item; }
        }
      }

      /// <summary>
      /// Case tagged 191.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class FunctionMemberValue : stmt
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Unit item;

        /// <summary>
        /// Tag 191, mirrored in the mapping attribute below.
        /// </summary>
        [DebuggerNonUserCode]
        internal FunctionMemberValue(Unit item) : base(191)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 191, 0)]
        [DebuggerNonUserCode]
        public Unit Item
        {
          [DebuggerNonUserCode]
          get { return item; }
        }
      }

      /// <summary>
      /// Case tagged 192, with the same unit payload and internal construction.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class FunctionMin : stmt
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Unit item;

        /// <summary>
        /// Sends 192 to stmt.
        /// </summary>
        [DebuggerNonUserCode]
        internal FunctionMin(Unit item) : base(192)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 192, 0)]
        [DebuggerNonUserCode]
        public Unit Item
        {
          [DebuggerNonUserCode]
          get { return item; }
        }
      }

      /// <summary>
      /// Case tagged 193.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class FunctionMtd : stmt
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Unit item;

        /// <summary>
        /// Tag 193 for the base constructor.
        /// </summary>
        [DebuggerNonUserCode]
        internal FunctionMtd(Unit item) : base(193)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 193, 0)]
        [DebuggerNonUserCode]
        public Unit Item
        {
          [DebuggerNonUserCode]
          get { return item; }
        }
      }

      /// <summary>
      /// Case tagged 194. Its Item is unrelated to any name text, because the payload is unit.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class FunctionName : stmt
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Unit item;

        /// <summary>
        /// Passes 194 to stmt and stores the unit argument.
        /// </summary>
        [DebuggerNonUserCode]
        internal FunctionName(Unit item) : base(194)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 194, 0)]
        [DebuggerNonUserCode]
        public Unit Item
        {
          [DebuggerNonUserCode]
          get { return item; }
        }
      }

      /// <summary>
      /// Case tagged 195.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class FunctionNameToSet : stmt
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Unit item;

        /// <summary>
        /// Tag 195, repeated on Item below.
        /// </summary>
        [DebuggerNonUserCode]
        internal FunctionNameToSet(Unit item) : base(195)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 195, 0)]
        [DebuggerNonUserCode]
        public Unit Item
        {
          [DebuggerNonUserCode]
          get { return item; }
        }
      }

      /// <summary>
      /// Case tagged 196.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class FunctionNextMember : stmt
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Unit item;

        /// <summary>
        /// Tag 196 goes to the base; the field keeps the unit argument.
        /// </summary>
        [DebuggerNonUserCode]
        internal FunctionNextMember(Unit item) : base(196)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 196, 0)]
        [DebuggerNonUserCode]
        public Unit Item
        {
          [DebuggerNonUserCode]
          get { return item; }
        }
      }

      /// <summary>
      /// Case tagged 197.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class FunctionNonEmpty : stmt
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Unit item;

        /// <summary>
        /// Supplies 197 to stmt.
        /// </summary>
        [DebuggerNonUserCode]
        internal FunctionNonEmpty(Unit item) : base(197)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 197, 0)]
        [DebuggerNonUserCode]
        public Unit Item
        {
          [DebuggerNonUserCode]
          get { return item; }
        }
      }

      /// <summary>
      /// Case tagged 198, the next value after FunctionNonEmpty.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class FunctionNonEmptyCrossjoin : stmt
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Unit item;

        /// <summary>
        /// Tag 198, kept equal to the mapping on Item.
        /// </summary>
        [DebuggerNonUserCode]
        internal FunctionNonEmptyCrossjoin(Unit item) : base(198)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 198, 0)]
        [DebuggerNonUserCode]
        public Unit Item
        {
          [DebuggerNonUserCode]
          get { return item; }
        }
      }

      /// <summary>
      /// Case tagged 199.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class FunctionOpeningPeriod : stmt
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Unit item;

        /// <summary>
        /// Passes 199 to the base constructor.
        /// </summary>
        [DebuggerNonUserCode]
        internal FunctionOpeningPeriod(Unit item) : base(199)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 199, 0)]
        [DebuggerNonUserCode]
        public Unit Item
        {
          [DebuggerNonUserCode]
          get { return item; }
        }
      }

      /// <summary>
      /// Case tagged 200.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class FunctionOrder : stmt
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Unit item;

        /// <summary>
        /// Tag 200 for stmt, matched by the attribute on Item.
        /// </summary>
        [DebuggerNonUserCode]
        internal FunctionOrder(Unit item) : base(200)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 200, 0)]
        [DebuggerNonUserCode]
        public Unit Item
        {
          [DebuggerNonUserCode]
          get { return item; }
        }
      }

      /// <summary>
      /// Case tagged 201.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class FunctionOrdinal : stmt
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Unit item;

        /// <summary>
        /// Tag 201 to the base; the unit argument goes to item.
        /// </summary>
        [DebuggerNonUserCode]
        internal FunctionOrdinal(Unit item) : base(201)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 201, 0)]
        [DebuggerNonUserCode]
        public Unit Item
        {
          [DebuggerNonUserCode]
          get { return item; }
        }
      }

      /// <summary>
      /// Case tagged 202.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class FunctionParallelPeriod : stmt
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Unit item;

        /// <summary>
        /// Passes 202 to stmt.
        /// </summary>
        [DebuggerNonUserCode]
        internal FunctionParallelPeriod(Unit item) : base(202)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 202, 0)]
        [DebuggerNonUserCode]
        public Unit Item
        {
          [DebuggerNonUserCode]
          get { return item; }
        }
      }

      /// <summary>
      /// Last case in this file, tagged 203. That closes the run from 182, so this file holds 203 -
      /// 182 + 1 = 22 cases.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class FunctionParent : stmt
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Unit item;

        /// <summary>
        /// Tag 203 to the base, equal to the tag on Item.
        /// </summary>
        [DebuggerNonUserCode]
        internal FunctionParent(Unit item) : base(203)
        {
          this.item = item;
        }

        /// <summary>
        /// Field index 0 of case 203, the only field, read-only like every Item in this file.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 203, 0)]
        [DebuggerNonUserCode]
        public Unit Item
        {
          [DebuggerNonUserCode]
          get { return item; }
        }
      }
    }
  }
}
