/*
 * Defines the token cases from UNDER through BOTTOMSUM as nested subclasses of token, each
 * carrying one string payload. A case constructor stores its string in a readonly field and passes
 * a fixed integer to the token base constructor. That integer equals the case index in the
 * CompilationMapping attribute on the case's Item property, and the indexes run in sequence from
 * 95 to 119 in declaration order. Constructors are internal, so only code in the same assembly can
 * create these cases, and nothing here changes a value once it is set. Debugger attributes hide
 * the raw fields and send display through __DebugDisplay and the listed proxy types.
 */
using Microsoft.FSharp.Core;
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Pelvazo.Mdx.Parser
{
  public static partial class Pars
  {
    public partial class token
    {
      public partial class UNDER : token
      {
        /// <summary>
        /// CompilationMapping from FSharp.Core marks Item as field 0 of union case 95, which lets
        /// FSharp.Core reflection read this property as the UNDER case's single value.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.UnionCase, 95, 0)]
        public string Item
        {
          // DebuggerNonUserCode on the getter lets the debugger step over it by default when Just
          // My Code is on.
          [DebuggerNonUserCode]
          get
          {
            // Returns the field exactly as it was stored, so a null given at construction comes
            // back as null.
            return this.item;
          }
        }
      }

      /// <summary>
      /// UNKNOWNMEMBER is the case with index 96. DebuggerDisplay with nq shows the result of
      /// __DebugDisplay without surrounding quotes, and Serializable lets formatter-based
      /// serialization carry the readonly field.
      /// </summary>
      [SpecialName]
      [DebuggerTypeProxy(typeof(token.cj))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      public class UNKNOWNMEMBER : token
      {
        /// <summary>
        /// Hidden from debugger variable windows, so the value appears once, through Item, and not
        /// a second time as the raw field.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item;

        /// <summary>
        /// Index 96 here and the 96 passed to the base constructor below describe the same case, so
        /// change both together when renumbering.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.UnionCase, 96, 0)]
        public string Item
        {
          // Plain read with no caching or conversion, and it never throws.
          [DebuggerNonUserCode]
          get
          {
            return this.item;
          }
        }

        /// <summary>
        /// Stores its argument without any check. For example, constructing it with "[Foo]" sets
        /// item to "[Foo]", sends 96 to the base, and Item then returns "[Foo]".
        /// </summary>
        [DebuggerNonUserCode]
        internal UNKNOWNMEMBER(string item)
          : base(96)
        {
          // A readonly field can only be set in a constructor or an initializer, so this is the
          // one place the value is fixed.
          this.item = item;
        }
      }

      /// <summary>
      /// UNORDER, index 97, has the same shape as its neighbours: one readonly string, one getter
      /// and one internal constructor.
      /// </summary>
      [SpecialName]
      [DebuggerTypeProxy(typeof(token.ck))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      public class UNORDER : token
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item;

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.UnionCase, 97, 0)]
        public string Item
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item;
          }
        }

        /// <summary>
        /// Passes 97, one above UNKNOWNMEMBER's 96, which keeps the integers in the order the cases
        /// are declared here.
        /// </summary>
        [DebuggerNonUserCode]
        internal UNORDER(string item)
          : base(97)
        {
          this.item = item;
        }
      }

      [SpecialName]
      [DebuggerTypeProxy(typeof(token.cl))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      public class UPDATEABLE : token
      {
        /// <summary>
        /// DebuggerBrowsableAttribute is the same attribute as DebuggerBrowsable, written with its
        /// full class name, and it has the same effect.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.UnionCase, 98, 0)]
        public string Item
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item;
          }
        }

        /// <summary>
        /// The 98 sent to the base matches index 98 on Item above.
        /// </summary>
        [DebuggerNonUserCode]
        internal UPDATEABLE(string item)
          : base(98)
        {
          this.item = item;
        }
      }

      /// <summary>
      /// URL is the case with index 99.
      /// </summary>
      [SpecialName]
      [DebuggerTypeProxy(typeof(token.cm))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      public class URL : token
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.UnionCase, 99, 0)]
        public string Item
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item;
          }
        }

        /// <summary>
        /// Worked case: constructing URL with "x" stores "x", passes 99 to the base, and Item
        /// returns "x".
        /// </summary>
        [DebuggerNonUserCode]
        internal URL(string item)
          : base(99)
        {
          this.item = item;
        }
      }

      [SpecialName]
      [DebuggerTypeProxy(typeof(token.cn))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      public class USE_EQUAL_INCREMENT : token
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item;

        /// <summary>
        /// Index 100 pairs this Item with the USE_EQUAL_INCREMENT case.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.UnionCase, 100, 0)]
        public string Item
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item;
          }
        }

        /// <summary>
        /// Passes 100, directly after URL's 99.
        /// </summary>
        [DebuggerNonUserCode]
        internal USE_EQUAL_INCREMENT(string item)
          : base(100)
        {
          this.item = item;
        }
      }

      /// <summary>
      /// VBA holds index 101 and follows the pattern of the cases above.
      /// </summary>
      [SpecialName]
      [DebuggerTypeProxy(typeof(token.co))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      public class VBA : token
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.UnionCase, 101, 0)]
        public string Item
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item;
          }
        }

        /// <summary>
        /// An empty string is stored as given, and Item returns it unchanged.
        /// </summary>
        [DebuggerNonUserCode]
        internal VBA(string item)
          : base(101)
        {
          this.item = item;
        }
      }

      [SpecialName]
      [DebuggerTypeProxy(typeof(token.cp))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      public class WHEN : token
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        /// <summary>
        /// Index 102 marks this Item as the WHEN case's only field.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.UnionCase, 102, 0)]
        public string Item
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item;
          }
        }

        /// <summary>
        /// Passes 102 to the base.
        /// </summary>
        [DebuggerNonUserCode]
        internal WHEN(string item)
          : base(102)
        {
          this.item = item;
        }
      }

      [SpecialName]
      [DebuggerTypeProxy(typeof(token.cq))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      public class WITH_DESCENDANTS : token
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.UnionCase, 103, 0)]
        public string Item
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item;
          }
        }

        /// <summary>
        /// Passes 103; WITH_DESCENDANTS and SCOPE_ISOLATION keep their declaration order in the
        /// numbering.
        /// </summary>
        [DebuggerNonUserCode]
        internal WITH_DESCENDANTS(string item)
          : base(103)
        {
          this.item = item;
        }
      }

      /// <summary>
      /// SCOPE_ISOLATION, index 104, comes after WITH_DESCENDANTS, which shows that the numbers
      /// follow declaration position and not the alphabetical order of the names.
      /// </summary>
      [SpecialName]
      [DebuggerTypeProxy(typeof(token.cr))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      public class SCOPE_ISOLATION : token
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.UnionCase, 104, 0)]
        public string Item
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item;
          }
        }

        [DebuggerNonUserCode]
        internal SCOPE_ISOLATION(string item)
          : base(104)
        {
          this.item = item;
        }
      }

      /// <summary>
      /// ABSOLUTE takes 105 even though its name sorts before every earlier case, so a sorted name
      /// list does not give the numeric order.
      /// </summary>
      [SpecialName]
      [DebuggerTypeProxy(typeof(token.cs))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      public class ABSOLUTE : token
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.UnionCase, 105, 0)]
        public string Item
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item;
          }
        }

        /// <summary>
        /// Passes 105, one above SCOPE_ISOLATION's 104.
        /// </summary>
        [DebuggerNonUserCode]
        internal ABSOLUTE(string item)
          : base(105)
        {
          this.item = item;
        }
      }

      [SpecialName]
      [DebuggerTypeProxy(typeof(token.ct))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      public class ADDCALCULATEDMEMBERS : token
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.UnionCase, 106, 0)]
        public string Item
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item;
          }
        }

        /// <summary>
        /// Passes 106 for ADDCALCULATEDMEMBERS, matching its Item mapping.
        /// </summary>
        [DebuggerNonUserCode]
        internal ADDCALCULATEDMEMBERS(string item)
          : base(106)
        {
          this.item = item;
        }
      }

      [SpecialName]
      [DebuggerTypeProxy(typeof(token.cu))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      public class AGGREGATE : token
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.UnionCase, 107, 0)]
        public string Item
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item;
          }
        }

        /// <summary>
        /// Passes 107; AGGREGATE stores its text as given, like every case with a constructor shown
        /// here.
        /// </summary>
        [DebuggerNonUserCode]
        internal AGGREGATE(string item)
          : base(107)
        {
          this.item = item;
        }
      }

      [SpecialName]
      [DebuggerTypeProxy(typeof(token.cv))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      public class ALL : token
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        /// <summary>
        /// Index 108 ties Item to the ALL case.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.UnionCase, 108, 0)]
        public string Item
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item;
          }
        }

        /// <summary>
        /// Passes 108 to the base.
        /// </summary>
        [DebuggerNonUserCode]
        internal ALL(string item)
          : base(108)
        {
          this.item = item;
        }
      }

      [SpecialName]
      [DebuggerTypeProxy(typeof(token.cw))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      public class ALLMEMBERS : token
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.UnionCase, 109, 0)]
        public string Item
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item;
          }
        }

        /// <summary>
        /// ALLMEMBERS passes 109, which is distinct from ALL's 108 even though one name is a prefix
        /// of the other.
        /// </summary>
        [DebuggerNonUserCode]
        internal ALLMEMBERS(string item)
          : base(109)
        {
          this.item = item;
        }
      }

      [SpecialName]
      [DebuggerTypeProxy(typeof(token.cx))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      public class ANCESTOR : token
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.UnionCase, 110, 0)]
        public string Item
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item;
          }
        }

        /// <summary>
        /// Passes 110 for ANCESTOR.
        /// </summary>
        [DebuggerNonUserCode]
        internal ANCESTOR(string item)
          : base(110)
        {
          this.item = item;
        }
      }

      /// <summary>
      /// ANCESTORS, index 111, is a separate sibling of ANCESTOR. Both derive only from token, so a
      /// type test for one never matches an instance of the other.
      /// </summary>
      [SpecialName]
      [DebuggerTypeProxy(typeof(token.cy))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      public class ANCESTORS : token
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.UnionCase, 111, 0)]
        public string Item
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item;
          }
        }

        /// <summary>
        /// Passes 111, one above ANCESTOR's 110.
        /// </summary>
        [DebuggerNonUserCode]
        internal ANCESTORS(string item)
          : base(111)
        {
          this.item = item;
        }
      }

      [SpecialName]
      [DebuggerTypeProxy(typeof(token.cz))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      public class ASC : token
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.UnionCase, 112, 0)]
        public string Item
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item;
          }
        }

        /// <summary>
        /// Passes 112 for ASC.
        /// </summary>
        [DebuggerNonUserCode]
        internal ASC(string item)
          : base(112)
        {
          this.item = item;
        }
      }

      [SpecialName]
      [DebuggerTypeProxy(typeof(token.da))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      public class ASCENDANTS : token
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.UnionCase, 113, 0)]
        public string Item
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item;
          }
        }

        /// <summary>
        /// Passes 113; ASCENDANTS and ASC are unrelated types despite the shared prefix.
        /// </summary>
        [DebuggerNonUserCode]
        internal ASCENDANTS(string item)
          : base(113)
        {
          this.item = item;
        }
      }

      [SpecialName]
      [DebuggerTypeProxy(typeof(token.db))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      public class AXIS : token
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.UnionCase, 114, 0)]
        public string Item
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item;
          }
        }

        /// <summary>
        /// Passes 114 for AXIS.
        /// </summary>
        [DebuggerNonUserCode]
        internal AXIS(string item)
          : base(114)
        {
          this.item = item;
        }
      }

      [SpecialName]
      [DebuggerTypeProxy(typeof(token.dc))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      public class BASC : token
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.UnionCase, 115, 0)]
        public string Item
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item;
          }
        }

        /// <summary>
        /// Passes 115 for BASC.
        /// </summary>
        [DebuggerNonUserCode]
        internal BASC(string item)
          : base(115)
        {
          this.item = item;
        }
      }

      [SpecialName]
      [DebuggerTypeProxy(typeof(token.dd))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      public class BDESC : token
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.UnionCase, 116, 0)]
        public string Item
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item;
          }
        }

        /// <summary>
        /// Passes 116 for BDESC, right after BASC's 115.
        /// </summary>
        [DebuggerNonUserCode]
        internal BDESC(string item)
          : base(116)
        {
          this.item = item;
        }
      }

      [SpecialName]
      [DebuggerTypeProxy(typeof(token.de))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      public class BOTTOMCOUNT : token
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.UnionCase, 117, 0)]
        public string Item
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item;
          }
        }

        /// <summary>
        /// Passes 117 for BOTTOMCOUNT.
        /// </summary>
        [DebuggerNonUserCode]
        internal BOTTOMCOUNT(string item)
          : base(117)
        {
          this.item = item;
        }
      }

      [SpecialName]
      [DebuggerTypeProxy(typeof(token.df))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      public class BOTTOMPERCENT : token
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.UnionCase, 118, 0)]
        public string Item
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item;
          }
        }

        /// <summary>
        /// Passes 118 for BOTTOMPERCENT.
        /// </summary>
        [DebuggerNonUserCode]
        internal BOTTOMPERCENT(string item)
          : base(118)
        {
          this.item = item;
        }
      }

      [SpecialName]
      [DebuggerTypeProxy(typeof(token.dg))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [Serializable]
      public partial class BOTTOMSUM : token
      {
        /// <summary>
        /// BOTTOMSUM's payload follows the same pattern as the other cases, and it is set only in
        /// the constructor below.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly string item;

        /// <summary>
        /// Passes 119, the highest number in this sequence. For example, constructing it with "s"
        /// stores "s" and sends 119 to the base.
        /// </summary>
        [DebuggerNonUserCode]
        internal BOTTOMSUM(string item)
          : base(119)
        {
          this.item = item;
        }
      }
    }
  }
}
