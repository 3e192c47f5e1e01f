/*
 * Defines part of the F# union Pars.token: cases THIS through YTD and DIGIT, each a nested
 * subclass that passes its case tag to the token base constructor and keeps one readonly payload
 * behind an Item property. Each tag is written twice, in the base call and in the
 * CompilationMapping Field attribute on Item, and the two must stay equal. Those attributes are
 * what F# reflection reads to find a case's fields. All the string cases work the same way, and
 * DIGIT holds an int instead. The internal debug-view classes wrap a case instance so the debugger
 * shows only its Item, which they read from the internal item field. Warning 1591, for public
 * members without XML docs, is switched off here and restored at the end.
 */
#pragma warning disable 1591
namespace Pelvazo.Mdx.Parser
{
  using System;
  using System.Collections;
  using Pelvazo.Mdx;
  using Microsoft.FSharp.Collections;
  using Microsoft.FSharp.Core;

  public static partial class Pars
  {
    [global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
    [global::System.Serializable]
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Auto, CharSet=global::System.Runtime.InteropServices.CharSet.Auto)]
    [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.SumType)]
    public partial class token : global::System.IEquatable<token>, global::System.IComparable<token>, global::System.IComparable, global::System.Collections.IStructuralEquatable, global::System.Collections.IStructuralComparable
    {
      
    
      public partial class THIS : Pars.token
      {
        /// <summary>
        /// The constructor is internal, so only code in this assembly can build a THIS case. The
        /// 239 given to the base is its union tag.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal THIS(string item) : 
            base(239)
        {
          // The value is stored as given, with no null or empty check, so Item returns null if
          // null was passed in.
          this.item = item;
        }
        
        /// <summary>
        /// CompilationMapping(Field, 239, 0) marks this property as field 0 of the case with tag
        /// 239. F# reflection pairs fields with cases by that number, so it must equal the value in
        /// the base call above.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 239, 0)]
        public string Item
        {
          // DebuggerNonUserCode lets the debugger step over this getter when only user code is
          // being debugged.
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          get
          {
            // Returns the stored reference itself. The field is readonly, so the value cannot
            // change after construction.
            return this.item;
          }
        }
      }
      /// <summary>
      /// The debugger shows this case through the proxy type named in DebuggerTypeProxy and
      /// captions it with the result of __DebugDisplay(). The nq option drops the quotes around
      /// that caption.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
      [global::System.Serializable]
      [global::System.Runtime.CompilerServices.SpecialName]
      [global::System.Diagnostics.DebuggerTypeProxyAttribute(typeof(Pars.token.hy))]
      public class TOGGLEDRILLSTATE : Pars.token
      {
        /// <summary>
        /// Hidden from debugger variable windows so that only Item appears. It is internal so
        /// debug-view classes in this assembly can read it directly, as ExplanationDebugView does
        /// for its own case.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        
        /// <summary>
        /// Tag 240 is one above THIS's 239. From THIS to YTD the tags rise by one per case, from
        /// 239 to 259, in the order the classes appear.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal TOGGLEDRILLSTATE(string item) : 
            base(240)
        {
          this.item = item;
        }
        
        /// <summary>
        /// The 240 here has to change together with the 240 in the constructor. If only one of them
        /// is edited, reflection and the base class no longer agree on which case this is.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 240, 0)]
        public string Item
        {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          get
          {
            // The getter does no work and has no side effects. It just hands back what the
            // constructor stored.
            return this.item;
          }
        }
      }
      /// <summary>
      /// The layout matches TOGGLEDRILLSTATE: a hidden readonly string, an internal constructor and
      /// a read-only Item. Only the tag and the proxy type differ.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
      [global::System.Serializable]
      [global::System.Runtime.CompilerServices.SpecialName]
      [global::System.Diagnostics.DebuggerTypeProxyAttribute(typeof(Pars.token.hz))]
      public class TOPCOUNT : Pars.token
      {
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        
        /// <summary>
        /// For example, TOPCOUNT("x") gets tag 241, and its Item then returns "x".
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal TOPCOUNT(string item) : 
            base(241)
        {
          this.item = item;
        }
        
        /// <summary>
        /// Field index 0 is the only field this case has, since the constructor takes a single
        /// argument.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 241, 0)]
        public string Item
        {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          get
          {
            return this.item;
          }
        }
      }
      /// <summary>
      /// Same pattern as the cases above, with tag 242. Its debugger proxy is named separately from
      /// the ones used by its neighbours.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
      [global::System.Serializable]
      [global::System.Runtime.CompilerServices.SpecialName]
      [global::System.Diagnostics.DebuggerTypeProxyAttribute(typeof(Pars.token.ia))]
      public class TOPPERCENT : Pars.token
      {
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        
        /// <summary>
        /// Tag 242 goes to the base constructor before the body runs, so the tag is already set
        /// when item is stored.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal TOPPERCENT(string item) : 
            base(242)
        {
          this.item = item;
        }
        
        /// <summary>
        /// The attribute repeats tag 242 for F# reflection.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 242, 0)]
        public string Item
        {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          get
          {
            return this.item;
          }
        }
      }
      /// <summary>
      /// This case holds a string, with tag 243 in both the constructor and the Item attribute.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
      [global::System.Serializable]
      [global::System.Runtime.CompilerServices.SpecialName]
      [global::System.Diagnostics.DebuggerTypeProxyAttribute(typeof(Pars.token.ib))]
      public class TOPSUM : Pars.token
      {
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        
        /// <summary>
        /// Any string, including an empty one, is accepted and kept unchanged.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal TOPSUM(string item) : 
            base(243)
        {
          this.item = item;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 243, 0)]
        public string Item
        {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          get
          {
            return this.item;
          }
        }
      }
      /// <summary>
      /// Despite its name, this case's payload is a string, like every case in this block except
      /// DIGIT. Equality and comparison work on that string, not on a boolean.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
      [global::System.Serializable]
      [global::System.Runtime.CompilerServices.SpecialName]
      [global::System.Diagnostics.DebuggerTypeProxyAttribute(typeof(Pars.token.ic))]
      public class TRUE : Pars.token
      {
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        
        /// <summary>
        /// Tag 244, repeated in the attribute on Item below.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal TRUE(string item) : 
            base(244)
        {
          this.item = item;
        }
        
        /// <summary>
        /// The pair (244, 0) names this as the first field of the TRUE case.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 244, 0)]
        public string Item
        {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          get
          {
            return this.item;
          }
        }
      }
      /// <summary>
      /// The case is marked Serializable, so its item field is carried along when the object goes
      /// through runtime serialization.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
      [global::System.Serializable]
      [global::System.Runtime.CompilerServices.SpecialName]
      [global::System.Diagnostics.DebuggerTypeProxyAttribute(typeof(Pars.token.id))]
      public class TUPLETOSTR : Pars.token
      {
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        
        /// <summary>
        /// Tag 245 is passed to the base constructor, and the string payload follows.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal TUPLETOSTR(string item) : 
            base(245)
        {
          this.item = item;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 245, 0)]
        public string Item
        {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          get
          {
            return this.item;
          }
        }
      }
      /// <summary>
      /// Same shape as the cases before it, with tag 246.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
      [global::System.Serializable]
      [global::System.Runtime.CompilerServices.SpecialName]
      [global::System.Diagnostics.DebuggerTypeProxyAttribute(typeof(Pars.token.ie))]
      public class UNION : Pars.token
      {
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        
        /// <summary>
        /// The readonly field can be assigned only in this constructor. After that the case cannot
        /// be changed.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal UNION(string item) : 
            base(246)
        {
          this.item = item;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 246, 0)]
        public string Item
        {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          get
          {
            return this.item;
          }
        }
      }
      /// <summary>
      /// Tag 247 case with a single string payload.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
      [global::System.Serializable]
      [global::System.Runtime.CompilerServices.SpecialName]
      [global::System.Diagnostics.DebuggerTypeProxyAttribute(typeof(Pars.token.ig))]
      public class UNIQUENAME : Pars.token
      {
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        
        /// <summary>
        /// Takes 247, the next tag after UNION's 246.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal UNIQUENAME(string item) : 
            base(247)
        {
          this.item = item;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 247, 0)]
        public string Item
        {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          get
          {
            return this.item;
          }
        }
      }
      /// <summary>
      /// Tag 248 case. Its shape matches the other string cases.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
      [global::System.Serializable]
      [global::System.Runtime.CompilerServices.SpecialName]
      [global::System.Diagnostics.DebuggerTypeProxyAttribute(typeof(Pars.token.ih))]
      public class USE_EQUAL_ALLOCATION : Pars.token
      {
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        
        /// <summary>
        /// Tag 248 goes to the base constructor, and the string is stored unchanged.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal USE_EQUAL_ALLOCATION(string item) : 
            base(248)
        {
          this.item = item;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 248, 0)]
        public string Item
        {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          get
          {
            return this.item;
          }
        }
      }
      /// <summary>
      /// Tag 249. Only the tag and the debugger proxy set this case apart from
      /// USE_EQUAL_ALLOCATION.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
      [global::System.Serializable]
      [global::System.Runtime.CompilerServices.SpecialName]
      [global::System.Diagnostics.DebuggerTypeProxyAttribute(typeof(Pars.token.ii))]
      public class USE_WEIGHTED_ALLOCATION : Pars.token
      {
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        
        /// <summary>
        /// Adding a case here means choosing a tag and writing it in both places, as 249 is written
        /// here and on Item.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal USE_WEIGHTED_ALLOCATION(string item) : 
            base(249)
        {
          this.item = item;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 249, 0)]
        public string Item
        {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          get
          {
            return this.item;
          }
        }
      }
      /// <summary>
      /// Tag 250 case, holding a string.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
      [global::System.Serializable]
      [global::System.Runtime.CompilerServices.SpecialName]
      [global::System.Diagnostics.DebuggerTypeProxyAttribute(typeof(Pars.token.ij))]
      public class USE_WEIGHTED_INCREMENT : Pars.token
      {
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        
        /// <summary>
        /// Tag 250 is passed to the base constructor.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal USE_WEIGHTED_INCREMENT(string item) : 
            base(250)
        {
          this.item = item;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 250, 0)]
        public string Item
        {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          get
          {
            return this.item;
          }
        }
      }
      /// <summary>
      /// Tag 251 case, holding a string.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
      [global::System.Serializable]
      [global::System.Runtime.CompilerServices.SpecialName]
      [global::System.Diagnostics.DebuggerTypeProxyAttribute(typeof(Pars.token.ik))]
      public class USERNAME : Pars.token
      {
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        
        /// <summary>
        /// The constructor stores its argument unchanged. It does not trim the text or check
        /// whether it is well formed.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal USERNAME(string item) : 
            base(251)
        {
          this.item = item;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 251, 0)]
        public string Item
        {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          get
          {
            return this.item;
          }
        }
      }
      /// <summary>
      /// Tag 252 case. This is a separate class from USERNAME, so the two never compare equal by
      /// type alone.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
      [global::System.Serializable]
      [global::System.Runtime.CompilerServices.SpecialName]
      [global::System.Diagnostics.DebuggerTypeProxyAttribute(typeof(Pars.token.il))]
      public class USERNAME_BRACKETED : Pars.token
      {
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        
        /// <summary>
        /// Tag 252 is one more than USERNAME's 251.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal USERNAME_BRACKETED(string item) : 
            base(252)
        {
          this.item = item;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 252, 0)]
        public string Item
        {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          get
          {
            return this.item;
          }
        }
      }
      /// <summary>
      /// Tag 253 case, holding a string.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
      [global::System.Serializable]
      [global::System.Runtime.CompilerServices.SpecialName]
      [global::System.Diagnostics.DebuggerTypeProxyAttribute(typeof(Pars.token.im))]
      public class VALIDMEASURE : Pars.token
      {
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        
        /// <summary>
        /// Tag 253 is passed to the base constructor.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal VALIDMEASURE(string item) : 
            base(253)
        {
          this.item = item;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 253, 0)]
        public string Item
        {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          get
          {
            return this.item;
          }
        }
      }
      /// <summary>
      /// Tag 254 case, holding a string.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
      [global::System.Serializable]
      [global::System.Runtime.CompilerServices.SpecialName]
      [global::System.Diagnostics.DebuggerTypeProxyAttribute(typeof(Pars.token.io))]
      public class VALUE : Pars.token
      {
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        
        /// <summary>
        /// Tag 254, which has to match the field mapping on Item.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal VALUE(string item) : 
            base(254)
        {
          this.item = item;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 254, 0)]
        public string Item
        {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          get
          {
            return this.item;
          }
        }
      }
      /// <summary>
      /// Tag 255 case, holding a string.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
      [global::System.Serializable]
      [global::System.Runtime.CompilerServices.SpecialName]
      [global::System.Diagnostics.DebuggerTypeProxyAttribute(typeof(Pars.token.ip))]
      public class VAR : Pars.token
      {
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        
        /// <summary>
        /// Tag 255 is passed to the base constructor, and the argument is stored as given.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal VAR(string item) : 
            base(255)
        {
          this.item = item;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 255, 0)]
        public string Item
        {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          get
          {
            return this.item;
          }
        }
      }
      /// <summary>
      /// Tag 256 case, holding a string.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
      [global::System.Serializable]
      [global::System.Runtime.CompilerServices.SpecialName]
      [global::System.Diagnostics.DebuggerTypeProxyAttribute(typeof(Pars.token.iq))]
      public class VARP : Pars.token
      {
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        
        /// <summary>
        /// Tag 256, one above VAR.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal VARP(string item) : 
            base(256)
        {
          this.item = item;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 256, 0)]
        public string Item
        {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          get
          {
            return this.item;
          }
        }
      }
      /// <summary>
      /// Tag 257 case, holding a string.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
      [global::System.Serializable]
      [global::System.Runtime.CompilerServices.SpecialName]
      [global::System.Diagnostics.DebuggerTypeProxyAttribute(typeof(Pars.token.ir))]
      public class VISUALTOTALS : Pars.token
      {
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        
        /// <summary>
        /// Tag 257 is passed to the base constructor.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal VISUALTOTALS(string item) : 
            base(257)
        {
          this.item = item;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 257, 0)]
        public string Item
        {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          get
          {
            return this.item;
          }
        }
      }
      /// <summary>
      /// Tag 258 case, holding a string.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
      [global::System.Serializable]
      [global::System.Runtime.CompilerServices.SpecialName]
      [global::System.Diagnostics.DebuggerTypeProxyAttribute(typeof(Pars.token.it))]
      public class WTD : Pars.token
      {
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        
        /// <summary>
        /// Tag 258, which must match the 258 on Item.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal WTD(string item) : 
            base(258)
        {
          this.item = item;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 258, 0)]
        public string Item
        {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          get
          {
            return this.item;
          }
        }
      }
      /// <summary>
      /// Tag 259 is the last tag in the consecutive run from 239 that starts with THIS.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
      [global::System.Serializable]
      [global::System.Runtime.CompilerServices.SpecialName]
      [global::System.Diagnostics.DebuggerTypeProxyAttribute(typeof(Pars.token.iu))]
      public class YTD : Pars.token
      {
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        
        /// <summary>
        /// Tag 259 is passed to the base constructor.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal YTD(string item) : 
            base(259)
        {
          this.item = item;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 259, 0)]
        public string Item
        {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          get
          {
            return this.item;
          }
        }
      }

      /// <summary>
      /// This case holds an int rather than a string. Its tag, 287, does not continue the 239 to
      /// 259 run.
      /// </summary>
      [global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
      [global::System.Serializable]
      [global::System.Runtime.CompilerServices.SpecialName]
      [global::System.Diagnostics.DebuggerTypeProxyAttribute(typeof(Pars.token.iv))]
      public class DIGIT : Pars.token
      {
        /// <summary>
        /// The payload is an int, so there is no null case. An unset value would read as 0.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly int item;
        
        /// <summary>
        /// DIGIT(7) gets tag 287, and its Item returns 7. The constructor accepts any int,
        /// including negatives and values above 9.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal DIGIT(int item) : 
            base(287)
        {
          this.item = item;
        }
        
        /// <summary>
        /// The attribute uses tag 287 and field 0. These must match the base call above, even
        /// though the tag falls outside the block's run.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 287, 0)]
        public int Item
        {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          get
          {
            // Returns the int payload by value.
            return this.item;
          }
        }
      }
      /// <summary>
      /// ExplanationDebugView is the debugger view of the EXPLANATION case. It exposes only Item, and its field
      /// mapping 0, 0 ties it to tag 0.
      /// </summary>
      [global::System.Runtime.CompilerServices.SpecialName]
      internal class ExplanationDebugView
      {
        /// <summary>
        /// This field is hidden, so the debugger lists only the proxy's public Item and not the
        /// wrapped case object.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal Pars.token.EXPLANATION _obj;
        /// <summary>
        /// The debugger builds a type proxy through a public constructor that takes the inspected
        /// object, so this signature has to keep accepting EXPLANATION.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public ExplanationDebugView(Pars.token.EXPLANATION obj)
        {
          // The wrapped case is kept as given. Item reads from it each time it is shown.
          this._obj = obj;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 0, 0)]
        public string Item
        {
          // Marked as non-user code, so stepping skips this getter while the debugger evaluates
          // it.
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          get
          {
            // Reads the internal field directly, not a public property. This works only because
            // the proxy and the case are in the same assembly.
            return this._obj.item;
          }
        }
      }
      /// <summary>
      /// SeperatedStringDebugView is the debugger view of the SEPERATEDSTRING case, with the name kept as spelled. Its
      /// mapping 1, 0 ties it to tag 1.
      /// </summary>
      [global::System.Runtime.CompilerServices.SpecialName]
      internal class SeperatedStringDebugView
      {
        /// <summary>
        /// Hidden the same way as in ExplanationDebugView, so the debugger displays only Item.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal Pars.token.SEPERATEDSTRING _obj;
        /// <summary>
        /// The constructor parameter type must match the SEPERATEDSTRING case that names this
        /// proxy.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public SeperatedStringDebugView(Pars.token.SEPERATEDSTRING obj)
        {
          // Stores the case being inspected. The proxy copies nothing else.
          this._obj = obj;
        }

        /// <summary>
        /// Field mapping (1, 0) gives this property the same case and field numbers as the case's
        /// own Item.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 1, 0)]
        public string Item
        {
          [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
          get
          {
            // This depends on the internal field name of SEPERATEDSTRING, just as ExplanationDebugView does for
            // EXPLANATION.
            return this._obj.item;
          }
        }
      }
      [global::System.Runtime.CompilerServices.SpecialName]
      internal partial class NumberDebugView
      {
        /// <summary>
        /// NumberDebugView wraps the NUMBER case for the debugger. The wrapped case is hidden the same way as in
        /// ExplanationDebugView and SeperatedStringDebugView.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal Pars.token.NUMBER _obj;
        /// <summary>
        /// Like the other views, the constructor takes exactly the case type being displayed, here
        /// NUMBER.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public NumberDebugView(Pars.token.NUMBER obj)
        {
          // Stores the NUMBER instance that the view reads from.
          this._obj = obj;
        }
      }
    }
  }
}
#pragma warning restore 1591
