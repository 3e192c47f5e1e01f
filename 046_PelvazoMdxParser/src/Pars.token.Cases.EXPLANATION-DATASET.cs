/*
 * Defines token cases of an F# discriminated union as nested subclasses of Pars.token, each
 * carrying one string payload. Every case constructor passes a fixed integer tag up to the token
 * base constructor and stores its string in a readonly item field, which the Item property then
 * returns unchanged. The CompilationMapping attribute on each Item repeats that same tag as the
 * case index, with field position 0, so the constructor tag and the attribute index must stay
 * equal. Constructors are internal, so instances come only from code in this assembly, and no
 * payload is checked, so a null string is kept and returned as null.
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
    public partial class token : IEquatable<token>, IStructuralEquatable, IComparable<token>, IComparable, IStructuralComparable
    {
      public partial class EXPLANATION : token
      {
        /// <summary>
        /// Exposes the single string payload of the EXPLANATION case, mapped as field 0 of union
        /// case 0; the getter does no copying or validation, so callers receive the same string
        /// reference that was stored.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
        public string Item
        {
          // DebuggerNonUserCode on the accessor lets the debugger step over this getter rather
          // than into it.
          [DebuggerNonUserCode]
          get { return this.item; }
        }
      }

      /// <summary>
      /// The debugger shows a case through its __DebugDisplay method, with nq dropping the
      /// surrounding quotes, and expands it through the named proxy type instead of the raw
      /// members.
      /// </summary>
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      [SpecialName]
      [DebuggerTypeProxy(typeof(token.SEPERATEDSTRINGDebugTypeProxy))]
      public class SEPERATEDSTRING : token
      {
        /// <summary>
        /// Hidden from the debugger so the payload appears only once, through Item; being readonly
        /// it is fixed at construction, and under Serializable it is the state that gets
        /// serialized.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        /// <summary>
        /// Tag 1 identifies SEPERATEDSTRING; the same number appears as the case index on Item
        /// below, and the two must change together.
        /// </summary>
        [DebuggerNonUserCode]
        internal SEPERATEDSTRING(string item)
          : base(1)
        {
          // Stored exactly as given, including null or empty strings; nothing is trimmed or
          // unquoted here, so the text keeps whatever form the caller passed in.
          this.item = item;
        }

        /// <summary>
        /// Field 1, 0 marks this as the first and only field of case 1, matching the tag sent to
        /// the base constructor.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
        public string Item
        {
          // Returns the stored reference directly, so reading Item never allocates or fails.
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      [SpecialName]
      [DebuggerTypeProxy(typeof(token.NUMBERDebugTypeProxy))]
      public class NUMBER : token
      {
        /// <summary>
        /// The numeric literal is kept as a string rather than parsed, so its exact spelling
        /// survives and no overflow or format error can arise at this point; any conversion has to
        /// happen where Item is read.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        /// <summary>
        /// Tag 2 identifies NUMBER and must match the case index 2 on its Item mapping.
        /// </summary>
        [DebuggerNonUserCode]
        internal NUMBER(string item)
          : base(2)
        {
          this.item = item;
        }

        /// <summary>
        /// Field 2, 0 ties this property to case 2, the same tag used in the constructor.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      [SpecialName]
      [DebuggerTypeProxy(typeof(token.STRINGDebugTypeProxy))]
      public class STRING : token
      {
        /// <summary>
        /// Holds the STRING payload; as with the other cases it is set once and never reassigned.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        /// <summary>
        /// Tag 3 identifies STRING.
        /// </summary>
        [DebuggerNonUserCode]
        internal STRING(string item)
          : base(3)
        {
          this.item = item;
        }

        /// <summary>
        /// Case index 3 here mirrors the constructor tag.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 3, 0)]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      [SpecialName]
      [DebuggerTypeProxy(typeof(token.BRACKETEDSTRINGDebugTypeProxy))]
      public class BRACKETEDSTRING : token
      {
        /// <summary>
        /// BRACKETEDSTRING stores its text as given; nothing in this class adds or strips
        /// characters.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        /// <summary>
        /// Tag 4 identifies BRACKETEDSTRING.
        /// </summary>
        [DebuggerNonUserCode]
        internal BRACKETEDSTRING(string item)
          : base(4)
        {
          this.item = item;
        }

        /// <summary>
        /// Field 4, 0 pairs this getter with case 4.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 4, 0)]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      [SpecialName]
      [DebuggerTypeProxy(typeof(token.STRINGCONSTANTDebugTypeProxy))]
      public class STRINGCONSTANT : token
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        /// <summary>
        /// Tag 5 identifies STRINGCONSTANT.
        /// </summary>
        [DebuggerNonUserCode]
        internal STRINGCONSTANT(string item)
          : base(5)
        {
          this.item = item;
        }

        /// <summary>
        /// Case index 5 matches the constructor tag; changing one without the other would misalign
        /// the mapping.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 5, 0)]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      [SpecialName]
      [DebuggerTypeProxy(typeof(token.SINGLEQUOTEDebugTypeProxy))]
      public class SINGLEQUOTE : token
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        /// <summary>
        /// Tag 6 identifies SINGLEQUOTE; even a single-symbol case still carries a string payload.
        /// </summary>
        [DebuggerNonUserCode]
        internal SINGLEQUOTE(string item)
          : base(6)
        {
          this.item = item;
        }

        /// <summary>
        /// Field 6, 0 pairs this getter with case 6.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 6, 0)]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      [SpecialName]
      [DebuggerTypeProxy(typeof(token.DOUBLEQUOTEDebugTypeProxy))]
      public class DOUBLEQUOTE : token
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        /// <summary>
        /// Tag 7 identifies DOUBLEQUOTE.
        /// </summary>
        [DebuggerNonUserCode]
        internal DOUBLEQUOTE(string item)
          : base(7)
        {
          this.item = item;
        }

        /// <summary>
        /// Case index 7 mirrors the constructor tag.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 7, 0)]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      [SpecialName]
      [DebuggerTypeProxy(typeof(token.ASTERISKDebugTypeProxy))]
      public class ASTERISK : token
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        /// <summary>
        /// Tag 8 identifies ASTERISK.
        /// </summary>
        [DebuggerNonUserCode]
        internal ASTERISK(string item)
          : base(8)
        {
          this.item = item;
        }

        /// <summary>
        /// Field 8, 0 pairs this getter with case 8.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 8, 0)]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      [SpecialName]
      [DebuggerTypeProxy(typeof(token.NONALPHADebugTypeProxy))]
      public class NONALPHA : token
      {
        /// <summary>
        /// NONALPHA carries its text as a string, so the payload can be any length, including
        /// empty.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        /// <summary>
        /// Tag 9 identifies NONALPHA, the last tag below the jump to 33.
        /// </summary>
        [DebuggerNonUserCode]
        internal NONALPHA(string item)
          : base(9)
        {
          this.item = item;
        }

        /// <summary>
        /// Case index 9 matches the constructor tag.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 9, 0)]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      [SpecialName]
      [DebuggerTypeProxy(typeof(token.ACTIONDebugTypeProxy))]
      public class ACTION : token
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        /// <summary>
        /// Tag values jump from 9 here to 33 for ACTION; whatever value a case uses, its
        /// constructor tag and CompilationMapping index must stay identical and distinct from every
        /// other case.
        /// </summary>
        [DebuggerNonUserCode]
        internal ACTION(string item)
          : base(33)
        {
          this.item = item;
        }

        /// <summary>
        /// Field 33, 0 pairs this getter with case 33.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 33, 0)]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      [SpecialName]
      [DebuggerTypeProxy(typeof(token.ALTERDebugTypeProxy))]
      public class ALTER : token
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        /// <summary>
        /// Tag 34 identifies ALTER.
        /// </summary>
        [DebuggerNonUserCode]
        internal ALTER(string item)
          : base(34)
        {
          this.item = item;
        }

        /// <summary>
        /// Case index 34 mirrors the constructor tag.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 34, 0)]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      [SpecialName]
      [DebuggerTypeProxy(typeof(token.APPLICATIONDebugTypeProxy))]
      public class APPLICATION : token
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        /// <summary>
        /// Tag 35 identifies APPLICATION.
        /// </summary>
        [DebuggerNonUserCode]
        internal APPLICATION(string item)
          : base(35)
        {
          this.item = item;
        }

        /// <summary>
        /// Field 35, 0 pairs this getter with case 35.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 35, 0)]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      [SpecialName]
      [DebuggerTypeProxy(typeof(token.AVGDebugTypeProxy))]
      public class AVG : token
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        /// <summary>
        /// Tag 36 identifies AVG.
        /// </summary>
        [DebuggerNonUserCode]
        internal AVG(string item)
          : base(36)
        {
          this.item = item;
        }

        /// <summary>
        /// Case index 36 mirrors the constructor tag.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 36, 0)]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      [SpecialName]
      [DebuggerTypeProxy(typeof(token.BATCHDebugTypeProxy))]
      public class BATCH : token
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        /// <summary>
        /// Tag 37 identifies BATCH.
        /// </summary>
        [DebuggerNonUserCode]
        internal BATCH(string item)
          : base(37)
        {
          this.item = item;
        }

        /// <summary>
        /// Field 37, 0 pairs this getter with case 37.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 37, 0)]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      [SpecialName]
      [DebuggerTypeProxy(typeof(token.CALCULATEDDebugTypeProxy))]
      public class CALCULATED : token
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        /// <summary>
        /// Tag 38 identifies CALCULATED.
        /// </summary>
        [DebuggerNonUserCode]
        internal CALCULATED(string item)
          : base(38)
        {
          this.item = item;
        }

        /// <summary>
        /// Case index 38 mirrors the constructor tag.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 38, 0)]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      [SpecialName]
      [DebuggerTypeProxy(typeof(token.CASEDebugTypeProxy))]
      public class CASE : token
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        /// <summary>
        /// Tag 39 identifies CASE.
        /// </summary>
        [DebuggerNonUserCode]
        internal CASE(string item)
          : base(39)
        {
          this.item = item;
        }

        /// <summary>
        /// Field 39, 0 pairs this getter with case 39.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 39, 0)]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      [SpecialName]
      [DebuggerTypeProxy(typeof(token.CELLSDebugTypeProxy))]
      public class CELLS : token
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        /// <summary>
        /// Tag 40 identifies CELLS.
        /// </summary>
        [DebuggerNonUserCode]
        internal CELLS(string item)
          : base(40)
        {
          this.item = item;
        }

        /// <summary>
        /// Case index 40 mirrors the constructor tag.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 40, 0)]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      [SpecialName]
      [DebuggerTypeProxy(typeof(token.COMMANDLINEDebugTypeProxy))]
      public class COMMANDLINE : token
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        /// <summary>
        /// Tag 41 identifies COMMANDLINE.
        /// </summary>
        [DebuggerNonUserCode]
        internal COMMANDLINE(string item)
          : base(41)
        {
          this.item = item;
        }

        /// <summary>
        /// Field 41, 0 pairs this getter with case 41.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 41, 0)]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      [SpecialName]
      [DebuggerTypeProxy(typeof(token.COMMON_GRAIN_MEMBERSDebugTypeProxy))]
      public class COMMON_GRAIN_MEMBERS : token
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        /// <summary>
        /// Tag 42 identifies COMMON_GRAIN_MEMBERS; the underscores in the class name have no effect
        /// on the tag.
        /// </summary>
        [DebuggerNonUserCode]
        internal COMMON_GRAIN_MEMBERS(string item)
          : base(42)
        {
          this.item = item;
        }

        /// <summary>
        /// Case index 42 mirrors the constructor tag.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 42, 0)]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      [SpecialName]
      [DebuggerTypeProxy(typeof(token.CONSTRAINEDDebugTypeProxy))]
      public class CONSTRAINED : token
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        /// <summary>
        /// Tag 43 identifies CONSTRAINED.
        /// </summary>
        [DebuggerNonUserCode]
        internal CONSTRAINED(string item)
          : base(43)
        {
          this.item = item;
        }

        /// <summary>
        /// Field 43, 0 pairs this getter with case 43.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 43, 0)]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      [SpecialName]
      [DebuggerTypeProxy(typeof(token.CURRENTORDINALDebugTypeProxy))]
      public class CURRENTORDINAL : token
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        /// <summary>
        /// Tag 44 identifies CURRENTORDINAL.
        /// </summary>
        [DebuggerNonUserCode]
        internal CURRENTORDINAL(string item)
          : base(44)
        {
          this.item = item;
        }

        /// <summary>
        /// Case index 44 mirrors the constructor tag.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 44, 0)]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      [SpecialName]
      [DebuggerTypeProxy(typeof(token.CUSTOMDebugTypeProxy))]
      public class CUSTOM : token
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        /// <summary>
        /// Tag 45 identifies CUSTOM.
        /// </summary>
        [DebuggerNonUserCode]
        internal CUSTOM(string item)
          : base(45)
        {
          this.item = item;
        }

        /// <summary>
        /// Field 45, 0 pairs this getter with case 45.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 45, 0)]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      [SpecialName]
      [DebuggerTypeProxy(typeof(token.DATAMEMBERDebugTypeProxy))]
      public class DATAMEMBER : token
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        /// <summary>
        /// Tag 46 identifies DATAMEMBER.
        /// </summary>
        [DebuggerNonUserCode]
        internal DATAMEMBER(string item)
          : base(46)
        {
          this.item = item;
        }

        /// <summary>
        /// Case index 46 mirrors the constructor tag.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 46, 0)]
        public string Item
        {
          [DebuggerNonUserCode] get { return this.item; }
        }
      }

      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      [SpecialName]
      [DebuggerTypeProxy(typeof(token.DATASETDebugTypeProxy))]
      public partial class DATASET : token
      {
        /// <summary>
        /// DATASET keeps the same hidden readonly payload field as every other case, so its
        /// debugger view and serialized state follow the same pattern.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        /// <summary>
        /// Tag 47 identifies DATASET, the highest tag among these cases; any Item mapping for this
        /// case must also use index 47.
        /// </summary>
        [DebuggerNonUserCode]
        internal DATASET(string item)
          : base(47)
        {
          // Stored unchanged, so a null or empty payload passes straight through to whatever reads
          // this case.
          this.item = item;
        }
      }
    }
  }
}
