/*
 * Defines twenty-four token cases, each a subclass of token that holds one string and passes a
 * fixed number to the token constructor: 191 for LINREGPOINT, rising by one per class in file
 * order, up to 214 for PERIODSTODATE. An internal constructor stores the string once in a readonly
 * field, and the read-only Item property returns it, so a case's text cannot change after it is
 * built. Each Item carries a CompilationMapping attribute with the same number its constructor
 * passes, which FSharp.Core reflection reads to find field 0 of that case. The Debugger attributes
 * affect only how a debugger shows and steps through these types.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Microsoft.FSharp.Core;

namespace Pelvazo.Mdx.Parser
{
  public static partial class Pars
  {
    public partial class token : IEquatable<token>, IComparable<token>, IComparable, IStructuralEquatable, IStructuralComparable
    {
      /// <summary>
      /// Case with number 191, the lowest in this file. Serializable allows formatters that require
      /// the attribute to serialize an instance, including its item string. The debugger shows the
      /// instance through the named proxy type. Its one-line summary comes from __DebugDisplay, and
      /// nq shows that text without surrounding quotes.
      /// </summary>
      [SpecialName]
      [DebuggerTypeProxy(typeof (LINREGPOINTDebugTypeProxy))]
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class LINREGPOINT : token
      {
        /// <summary>
        /// Hidden from the debugger's view of the object, so the string does not appear twice next
        /// to Item.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item;

        /// <summary>
        /// Internal, so only code in this assembly can create the case. The item is not checked:
        /// passing null stores null, and Item later returns null.
        /// </summary>
        [DebuggerNonUserCode]
        internal LINREGPOINT(string item)
          : base(191)
        {
          // The readonly field can be set only here, which keeps the value fixed for the object's
          // lifetime.
          this.item = item;
        }

        /// <summary>
        /// The first argument marks Item as a field, the second is the case number, and the third
        /// is the field's index within the case. 191 must match the base(191) call above. If one is
        /// changed without the other, reflection over the case and the base tag disagree.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 191, 0)]
        [DebuggerNonUserCode]
        public string Item
        {
          // Returns the stored string as is, with no copy or trim: for new LINREGPOINT("x"), Item
          // is "x".
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      /// <summary>
      /// Same layout as LINREGPOINT, with number 192, one higher.
      /// </summary>
      [SpecialName]
      [DebuggerTypeProxy(typeof (LINREGR2DebugTypeProxy))]
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class LINREGR2 : token
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item;

        /// <summary>
        /// Passes 192 to token; this number and the attribute on Item below must stay equal.
        /// </summary>
        [DebuggerNonUserCode]
        internal LINREGR2(string item)
          : base(192)
        {
          this.item = item;
        }

        /// <summary>
        /// Field index 0 is the only field, because the case carries a single string.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 192, 0)]
        [DebuggerNonUserCode]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      /// <summary>
      /// Case number 193; the string it holds is whatever text the caller passed, unchanged.
      /// </summary>
      [SpecialName]
      [DebuggerTypeProxy(typeof (LINREGSLOPEDebugTypeProxy))]
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class LINREGSLOPE : token
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item;

        /// <summary>
        /// Stores the item without validation; an empty string is kept as empty.
        /// </summary>
        [DebuggerNonUserCode]
        internal LINREGSLOPE(string item)
          : base(193)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 193, 0)]
        [DebuggerNonUserCode]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      /// <summary>
      /// Case number 194, the last of the four consecutive LINREG cases from 191 to 194.
      /// </summary>
      [SpecialName]
      [DebuggerTypeProxy(typeof (LINREGVARIANCEDebugTypeProxy))]
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class LINREGVARIANCE : token
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item;

        [DebuggerNonUserCode]
        internal LINREGVARIANCE(string item)
          : base(194)
        {
          this.item = item;
        }

        /// <summary>
        /// Tag 194 here matches base(194); keep both in step if the case is renumbered.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 194, 0)]
        [DebuggerNonUserCode]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      /// <summary>
      /// Case number 195; same single readonly string and Item getter as the cases above.
      /// </summary>
      [SpecialName]
      [DebuggerTypeProxy(typeof (LOOKUPCUBEDebugTypeProxy))]
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class LOOKUPCUBE : token
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item;

        [DebuggerNonUserCode]
        internal LOOKUPCUBE(string item)
          : base(195)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 195, 0)]
        [DebuggerNonUserCode]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      /// <summary>
      /// Case number 196, with the same storage and debugger setup.
      /// </summary>
      [SpecialName]
      [DebuggerTypeProxy(typeof (MAXDebugTypeProxy))]
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class MAX : token
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item;

        /// <summary>
        /// base(196) is the value the token base receives for every MAX instance, whatever its
        /// string.
        /// </summary>
        [DebuggerNonUserCode]
        internal MAX(string item)
          : base(196)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 196, 0)]
        [DebuggerNonUserCode]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      /// <summary>
      /// Case number 197.
      /// </summary>
      [SpecialName]
      [DebuggerTypeProxy(typeof (MEDIANDebugTypeProxy))]
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class MEDIAN : token
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item;

        [DebuggerNonUserCode]
        internal MEDIAN(string item)
          : base(197)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 197, 0)]
        [DebuggerNonUserCode]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      /// <summary>
      /// Case number 198, followed directly by MEMBERS at 199; the two are separate classes with
      /// separate numbers.
      /// </summary>
      [SpecialName]
      [DebuggerTypeProxy(typeof (MEMBERDebugTypeProxy))]
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class MEMBER : token
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item;

        /// <summary>
        /// For new MEMBER("m"), token receives 198 and Item later returns "m".
        /// </summary>
        [DebuggerNonUserCode]
        internal MEMBER(string item)
          : base(198)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 198, 0)]
        [DebuggerNonUserCode]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      /// <summary>
      /// Case number 199.
      /// </summary>
      [SpecialName]
      [DebuggerTypeProxy(typeof (MEMBERSDebugTypeProxy))]
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class MEMBERS : token
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item;

        [DebuggerNonUserCode]
        internal MEMBERS(string item)
          : base(199)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 199, 0)]
        [DebuggerNonUserCode]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      /// <summary>
      /// Case number 200, the midpoint of the run: nine cases precede it in this file and fourteen
      /// follow.
      /// </summary>
      [SpecialName]
      [DebuggerTypeProxy(typeof (MEMBERTOSTRDebugTypeProxy))]
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class MEMBERTOSTR : token
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item;

        [DebuggerNonUserCode]
        internal MEMBERTOSTR(string item)
          : base(200)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 200, 0)]
        [DebuggerNonUserCode]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      /// <summary>
      /// Case number 201.
      /// </summary>
      [SpecialName]
      [DebuggerTypeProxy(typeof (MINDebugTypeProxy))]
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class MIN : token
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item;

        [DebuggerNonUserCode]
        internal MIN(string item)
          : base(201)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 201, 0)]
        [DebuggerNonUserCode]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      /// <summary>
      /// Case number 202.
      /// </summary>
      [SpecialName]
      [DebuggerTypeProxy(typeof (MTDDebugTypeProxy))]
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class MTD : token
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item;

        /// <summary>
        /// Like every constructor here, it only forwards the fixed number and saves the string; it
        /// has no other side effects.
        /// </summary>
        [DebuggerNonUserCode]
        internal MTD(string item)
          : base(202)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 202, 0)]
        [DebuggerNonUserCode]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      /// <summary>
      /// Case number 203.
      /// </summary>
      [SpecialName]
      [DebuggerTypeProxy(typeof (NAMEDebugTypeProxy))]
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class NAME : token
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item;

        [DebuggerNonUserCode]
        internal NAME(string item)
          : base(203)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 203, 0)]
        [DebuggerNonUserCode]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      /// <summary>
      /// Case number 204.
      /// </summary>
      [SpecialName]
      [DebuggerTypeProxy(typeof (NAMETOSETDebugTypeProxy))]
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class NAMETOSET : token
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item;

        [DebuggerNonUserCode]
        internal NAMETOSET(string item)
          : base(204)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 204, 0)]
        [DebuggerNonUserCode]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      /// <summary>
      /// Case number 205.
      /// </summary>
      [SpecialName]
      [DebuggerTypeProxy(typeof (NEXTMEMBERDebugTypeProxy))]
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class NEXTMEMBER : token
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item;

        [DebuggerNonUserCode]
        internal NEXTMEMBER(string item)
          : base(205)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 205, 0)]
        [DebuggerNonUserCode]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      /// <summary>
      /// Case number 206. The underscore in the name is part of the class name, and the debugger
      /// proxy name repeats it.
      /// </summary>
      [SpecialName]
      [DebuggerTypeProxy(typeof (NO_ALLOCATIONDebugTypeProxy))]
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class NO_ALLOCATION : token
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item;

        /// <summary>
        /// Passes 206; the NO_PROPERTIES case that follows uses 207.
        /// </summary>
        [DebuggerNonUserCode]
        internal NO_ALLOCATION(string item)
          : base(206)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 206, 0)]
        [DebuggerNonUserCode]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      /// <summary>
      /// Case number 207.
      /// </summary>
      [SpecialName]
      [DebuggerTypeProxy(typeof (NO_PROPERTIESDebugTypeProxy))]
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class NO_PROPERTIES : token
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item;

        [DebuggerNonUserCode]
        internal NO_PROPERTIES(string item)
          : base(207)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 207, 0)]
        [DebuggerNonUserCode]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      /// <summary>
      /// Case number 208. The numbers keep the file order, not alphabetical order:
      /// NONEMPTYCROSSJOIN at 208 comes after NO_PROPERTIES at 207.
      /// </summary>
      [SpecialName]
      [DebuggerTypeProxy(typeof (NONEMPTYCROSSJOINDebugTypeProxy))]
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class NONEMPTYCROSSJOIN : token
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item;

        [DebuggerNonUserCode]
        internal NONEMPTYCROSSJOIN(string item)
          : base(208)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 208, 0)]
        [DebuggerNonUserCode]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      /// <summary>
      /// Case number 209.
      /// </summary>
      [SpecialName]
      [DebuggerTypeProxy(typeof (NOT_RELATED_TO_FACTSDebugTypeProxy))]
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class NOT_RELATED_TO_FACTS : token
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item;

        [DebuggerNonUserCode]
        internal NOT_RELATED_TO_FACTS(string item)
          : base(209)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 209, 0)]
        [DebuggerNonUserCode]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      /// <summary>
      /// Case number 210.
      /// </summary>
      [SpecialName]
      [DebuggerTypeProxy(typeof (OPENINGPERIODDebugTypeProxy))]
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class OPENINGPERIOD : token
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item;

        [DebuggerNonUserCode]
        internal OPENINGPERIOD(string item)
          : base(210)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 210, 0)]
        [DebuggerNonUserCode]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      /// <summary>
      /// Case number 211.
      /// </summary>
      [SpecialName]
      [DebuggerTypeProxy(typeof (PAGESDebugTypeProxy))]
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class PAGES : token
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item;

        [DebuggerNonUserCode]
        internal PAGES(string item)
          : base(211)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 211, 0)]
        [DebuggerNonUserCode]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      /// <summary>
      /// Case number 212.
      /// </summary>
      [SpecialName]
      [DebuggerTypeProxy(typeof (PARALLELPERIODDebugTypeProxy))]
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class PARALLELPERIOD : token
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item;

        [DebuggerNonUserCode]
        internal PARALLELPERIOD(string item)
          : base(212)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 212, 0)]
        [DebuggerNonUserCode]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      /// <summary>
      /// Case number 213.
      /// </summary>
      [SpecialName]
      [DebuggerTypeProxy(typeof (PARENTDebugTypeProxy))]
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class PARENT : token
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item;

        [DebuggerNonUserCode]
        internal PARENT(string item)
          : base(213)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 213, 0)]
        [DebuggerNonUserCode]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      /// <summary>
      /// Case number 214, the highest in this file.
      /// </summary>
      [SpecialName]
      [DebuggerTypeProxy(typeof (PERIODSTODATEDebugTypeProxy))]
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class PERIODSTODATE : token
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item;

        /// <summary>
        /// Forwards 214 to token; the attribute on Item below repeats 214 and must stay equal to
        /// it.
        /// </summary>
        [DebuggerNonUserCode]
        internal PERIODSTODATE(string item)
          : base(214)
        {
          this.item = item;
        }

        /// <summary>
        /// Field 0 of case 214; this is the only member the case adds to token.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 214, 0)]
        [DebuggerNonUserCode]
        public string Item
        {
          // Returns the string stored at construction, null included if null was passed.
          [DebuggerNonUserCode] get { return this.item; }
        }
      }
    }
  }
}
