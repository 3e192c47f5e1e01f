/*
 * Defines a run of keyword token cases for the Mdx parser, each a sealed-off subclass of
 * Pars.token that carries one string. Each case has an internal constructor that stores that
 * string in a readonly field and passes a fixed integer to the base token constructor. The same
 * integer appears in its CompilationMapping attribute, and a public Item property returns the
 * stored string. The integers run from 119 for BOTTOMSUM up to 142 for DESCENDANTS, one per case
 * in file order. Warning 1591, about missing XML doc comments on public members, is switched off
 * here and restored after the last case.
 */
#pragma warning disable 1591

namespace Pelvazo.Mdx.Parser {
  using Microsoft.FSharp.Collections;
  
  public static partial class Pars {
    public partial class token : System.IEquatable<token>, System.Collections.IStructuralEquatable, System.IComparable<token>, System.IComparable, System.Collections.IStructuralComparable {
      public partial class BOTTOMSUM : Pelvazo.Mdx.Parser.Pars.token {
        /// <summary>
        /// CompilationMapping with SourceConstructFlags.Field, 119 and 0 tells FSharp.Core
        /// reflection that Item is field 0 of union case 119. It must stay in step with the number
        /// this case passes to its base constructor.
        /// </summary>
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 119, 0)]
        [System.Diagnostics.DebuggerNonUserCode()]
        public string Item {
          // DebuggerNonUserCode on the getter makes the debugger step over it instead of stopping
          // inside.
          [System.Diagnostics.DebuggerNonUserCode()]
          get {
            // Returns the string reference held in item without copying; because the property has
            // no setter, the value fixed at construction is what every caller sees.
            return this.item;
          }
        }
      }
      
      /// <summary>
      /// Serializable lets runtime serializers persist CALCULATE instances together with the item
      /// field. DebuggerDisplay with nq shows the result of __DebugDisplay() without surrounding
      /// quotes.
      /// </summary>
      [System.Serializable()]
      [System.Runtime.CompilerServices.SpecialName()]
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(@token.dh))]
      public class CALCULATE : Pelvazo.Mdx.Parser.Pars.token {
        /// <summary>
        /// DebuggerBrowsable Never hides the raw field in debugger windows, so item is seen only
        /// through Item or the type proxy named above.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        /// <summary>
        /// Internal, so only code inside this assembly can create a CALCULATE; the string argument
        /// is stored as given, with no null or empty check.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        internal CALCULATE(string item) : 
            base(120) {
          // Assigned only here, and readonly prevents any later change, so a token's text cannot
          // drift after the lexer or caller builds it.
          this.item = item;
        }
        
        /// <summary>
        /// Field 0 of case 120, matching base(120) in the constructor above; a mismatch would make
        /// reflection report a different case than the runtime tag.
        /// </summary>
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 120, 0)]
        [System.Diagnostics.DebuggerNonUserCode()]
        public string Item {
          [System.Diagnostics.DebuggerNonUserCode()]
          get {
            // Hands back the string given to the constructor; an empty or null argument comes back
            // unchanged.
            return this.item;
          }
        }
      }
      
      /// <summary>
      /// Same layout as CALCULATE, one step on: the case number is 121 both in the base call and in
      /// the attribute below.
      /// </summary>
      [System.Serializable()]
      [System.Runtime.CompilerServices.SpecialName()]
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(@token.di))]
      public class CALCULATIONCURRENTPASS : Pelvazo.Mdx.Parser.Pars.token {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        /// <summary>
        /// Only callers in this assembly can build this case. Example: new
        /// CALCULATIONCURRENTPASS(s) stores s and tags the object with 121.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        internal CALCULATIONCURRENTPASS(string item) : 
            base(121) {
          // The stored text is the only data this case adds to token, so it is the single field
          // counted as index 0.
          this.item = item;
        }
        
        /// <summary>
        /// 121 here and base(121) above must agree; renumbering one without the other breaks
        /// lookups that map tags back to case types.
        /// </summary>
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 121, 0)]
        [System.Diagnostics.DebuggerNonUserCode()]
        public string Item {
          [System.Diagnostics.DebuggerNonUserCode()]
          get {
            return this.item;
          }
        }
      }
      
      /// <summary>
      /// Case 122. Serializable covers item; the debugger view comes from __DebugDisplay and the
      /// proxy type named on the next attribute.
      /// </summary>
      [System.Serializable()]
      [System.Runtime.CompilerServices.SpecialName()]
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(@token.dj))]
      public class CALCULATIONPASSVALUE : Pelvazo.Mdx.Parser.Pars.token {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        /// <summary>
        /// Stores the string and fixes the tag at 122 through the base constructor; nothing else is
        /// initialised here.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        internal CALCULATIONPASSVALUE(string item) : 
            base(122) {
          this.item = item;
        }
        
        /// <summary>
        /// Declares Item as field 0 of case 122, the one value reflection reads when taking this
        /// case apart.
        /// </summary>
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 122, 0)]
        [System.Diagnostics.DebuggerNonUserCode()]
        public string Item {
          [System.Diagnostics.DebuggerNonUserCode()]
          get {
            return this.item;
          }
        }
      }
      
      /// <summary>
      /// CHAPTERS is case 123, following CALCULATIONPASSVALUE at 122.
      /// </summary>
      [System.Serializable()]
      [System.Runtime.CompilerServices.SpecialName()]
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(@token.dk))]
      public class CHAPTERS : Pelvazo.Mdx.Parser.Pars.token {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        /// <summary>
        /// base(123) must be called with the same number used in the CompilationMapping attribute
        /// on Item.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        internal CHAPTERS(string item) : 
            base(123) {
          this.item = item;
        }
        
        /// <summary>
        /// Field 0 of case 123; each case in this file has exactly one field, so the sequence
        /// number is 0 throughout.
        /// </summary>
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 123, 0)]
        [System.Diagnostics.DebuggerNonUserCode()]
        public string Item {
          [System.Diagnostics.DebuggerNonUserCode()]
          get {
            return this.item;
          }
        }
      }
      
      /// <summary>
      /// Case 124. Like every case here it derives directly from Pars.token and adds only a string.
      /// </summary>
      [System.Serializable()]
      [System.Runtime.CompilerServices.SpecialName()]
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(@token.dl))]
      public class CHILDREN : Pelvazo.Mdx.Parser.Pars.token {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        /// <summary>
        /// Internal constructor tagging the object 124; any string, including an empty one, is kept
        /// as is.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        internal CHILDREN(string item) : 
            base(124) {
          this.item = item;
        }
        
        /// <summary>
        /// Index 0 of case 124, paired with base(124) above.
        /// </summary>
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 124, 0)]
        [System.Diagnostics.DebuggerNonUserCode()]
        public string Item {
          [System.Diagnostics.DebuggerNonUserCode()]
          get {
            return this.item;
          }
        }
      }
      
      /// <summary>
      /// Case 125. The debugger display and proxy attributes only affect how instances look while
      /// debugging, not their behaviour.
      /// </summary>
      [System.Serializable()]
      [System.Runtime.CompilerServices.SpecialName()]
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(@token.dm))]
      public class CLOSINGPERIOD : Pelvazo.Mdx.Parser.Pars.token {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        /// <summary>
        /// Stores the string and passes 125 to the base constructor.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        internal CLOSINGPERIOD(string item) : 
            base(125) {
          this.item = item;
        }
        
        /// <summary>
        /// Case 125, field 0; keep equal to the constructor's base argument.
        /// </summary>
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 125, 0)]
        [System.Diagnostics.DebuggerNonUserCode()]
        public string Item {
          [System.Diagnostics.DebuggerNonUserCode()]
          get {
            return this.item;
          }
        }
      }
      
      /// <summary>
      /// Case 126, next in sequence after CLOSINGPERIOD.
      /// </summary>
      [System.Serializable()]
      [System.Runtime.CompilerServices.SpecialName()]
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(@token.dn))]
      public class COALESCEEMPTY : Pelvazo.Mdx.Parser.Pars.token {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        /// <summary>
        /// Internal constructor; tag 126.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        internal COALESCEEMPTY(string item) : 
            base(126) {
          this.item = item;
        }
        
        /// <summary>
        /// Maps Item to field 0 of case 126 for FSharp.Core reflection.
        /// </summary>
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 126, 0)]
        [System.Diagnostics.DebuggerNonUserCode()]
        public string Item {
          [System.Diagnostics.DebuggerNonUserCode()]
          get {
            return this.item;
          }
        }
      }
      
      /// <summary>
      /// Case 127.
      /// </summary>
      [System.Serializable()]
      [System.Runtime.CompilerServices.SpecialName()]
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(@token.dp))]
      public class COLUMNS : Pelvazo.Mdx.Parser.Pars.token {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        /// <summary>
        /// Fixes the tag at 127 and keeps the given string.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        internal COLUMNS(string item) : 
            base(127) {
          this.item = item;
        }
        
        /// <summary>
        /// Field 0 of case 127, matching base(127).
        /// </summary>
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 127, 0)]
        [System.Diagnostics.DebuggerNonUserCode()]
        public string Item {
          [System.Diagnostics.DebuggerNonUserCode()]
          get {
            return this.item;
          }
        }
      }
      
      /// <summary>
      /// Case 128.
      /// </summary>
      [System.Serializable()]
      [System.Runtime.CompilerServices.SpecialName()]
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(@token.dq))]
      public class CORRELATION : Pelvazo.Mdx.Parser.Pars.token {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        /// <summary>
        /// Tag 128 goes to the base; the string goes into item.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        internal CORRELATION(string item) : 
            base(128) {
          this.item = item;
        }
        
        /// <summary>
        /// Field 0 of case 128.
        /// </summary>
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 128, 0)]
        [System.Diagnostics.DebuggerNonUserCode()]
        public string Item {
          [System.Diagnostics.DebuggerNonUserCode()]
          get {
            return this.item;
          }
        }
      }
      
      /// <summary>
      /// Case 129.
      /// </summary>
      [System.Serializable()]
      [System.Runtime.CompilerServices.SpecialName()]
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(@token.dr))]
      public class COUNT : Pelvazo.Mdx.Parser.Pars.token {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        /// <summary>
        /// Tag 129; no validation of the string.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        internal COUNT(string item) : 
            base(129) {
          this.item = item;
        }
        
        /// <summary>
        /// Field 0 of case 129, paired with base(129).
        /// </summary>
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 129, 0)]
        [System.Diagnostics.DebuggerNonUserCode()]
        public string Item {
          [System.Diagnostics.DebuggerNonUserCode()]
          get {
            return this.item;
          }
        }
      }
      
      /// <summary>
      /// Case 130.
      /// </summary>
      [System.Serializable()]
      [System.Runtime.CompilerServices.SpecialName()]
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(@token.ds))]
      public class COUSIN : Pelvazo.Mdx.Parser.Pars.token {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        /// <summary>
        /// Passes 130 to the base token constructor.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        internal COUSIN(string item) : 
            base(130) {
          this.item = item;
        }
        
        /// <summary>
        /// Field 0 of case 130.
        /// </summary>
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 130, 0)]
        [System.Diagnostics.DebuggerNonUserCode()]
        public string Item {
          [System.Diagnostics.DebuggerNonUserCode()]
          get {
            return this.item;
          }
        }
      }
      
      /// <summary>
      /// Case 131; COVARIANCEN directly after it is a separate case, 132.
      /// </summary>
      [System.Serializable()]
      [System.Runtime.CompilerServices.SpecialName()]
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(@token.dt))]
      public class COVARIANCE : Pelvazo.Mdx.Parser.Pars.token {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        /// <summary>
        /// Tag 131.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        internal COVARIANCE(string item) : 
            base(131) {
          this.item = item;
        }
        
        /// <summary>
        /// Field 0 of case 131.
        /// </summary>
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 131, 0)]
        [System.Diagnostics.DebuggerNonUserCode()]
        public string Item {
          [System.Diagnostics.DebuggerNonUserCode()]
          get {
            return this.item;
          }
        }
      }
      
      /// <summary>
      /// Case 132, distinct from COVARIANCE at 131 despite the shared prefix.
      /// </summary>
      [System.Serializable()]
      [System.Runtime.CompilerServices.SpecialName()]
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(@token.du))]
      public class COVARIANCEN : Pelvazo.Mdx.Parser.Pars.token {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        /// <summary>
        /// Tag 132.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        internal COVARIANCEN(string item) : 
            base(132) {
          this.item = item;
        }
        
        /// <summary>
        /// Field 0 of case 132.
        /// </summary>
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 132, 0)]
        [System.Diagnostics.DebuggerNonUserCode()]
        public string Item {
          [System.Diagnostics.DebuggerNonUserCode()]
          get {
            return this.item;
          }
        }
      }
      
      /// <summary>
      /// Case 133.
      /// </summary>
      [System.Serializable()]
      [System.Runtime.CompilerServices.SpecialName()]
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(@token.dv))]
      public class CROSSJOIN : Pelvazo.Mdx.Parser.Pars.token {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        /// <summary>
        /// Tag 133.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        internal CROSSJOIN(string item) : 
            base(133) {
          this.item = item;
        }
        
        /// <summary>
        /// Field 0 of case 133.
        /// </summary>
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 133, 0)]
        [System.Diagnostics.DebuggerNonUserCode()]
        public string Item {
          [System.Diagnostics.DebuggerNonUserCode()]
          get {
            return this.item;
          }
        }
      }
      
      /// <summary>
      /// Case 134.
      /// </summary>
      [System.Serializable()]
      [System.Runtime.CompilerServices.SpecialName()]
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(@token.dw))]
      public class CUBE : Pelvazo.Mdx.Parser.Pars.token {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        /// <summary>
        /// Tag 134.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        internal CUBE(string item) : 
            base(134) {
          this.item = item;
        }
        
        /// <summary>
        /// Field 0 of case 134.
        /// </summary>
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 134, 0)]
        [System.Diagnostics.DebuggerNonUserCode()]
        public string Item {
          [System.Diagnostics.DebuggerNonUserCode()]
          get {
            return this.item;
          }
        }
      }
      
      /// <summary>
      /// Case 135; CURRENTCUBE, CURRENTCUBEMEMBER and CURRENTMEMBER that follow are separate cases
      /// 136 to 138.
      /// </summary>
      [System.Serializable()]
      [System.Runtime.CompilerServices.SpecialName()]
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(@token.dx))]
      public class CURRENT : Pelvazo.Mdx.Parser.Pars.token {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        /// <summary>
        /// Tag 135.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        internal CURRENT(string item) : 
            base(135) {
          this.item = item;
        }
        
        /// <summary>
        /// Field 0 of case 135.
        /// </summary>
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 135, 0)]
        [System.Diagnostics.DebuggerNonUserCode()]
        public string Item {
          [System.Diagnostics.DebuggerNonUserCode()]
          get {
            return this.item;
          }
        }
      }
      
      /// <summary>
      /// Case 136.
      /// </summary>
      [System.Serializable()]
      [System.Runtime.CompilerServices.SpecialName()]
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(@token.dy))]
      public class CURRENTCUBE : Pelvazo.Mdx.Parser.Pars.token {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        /// <summary>
        /// Tag 136.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        internal CURRENTCUBE(string item) : 
            base(136) {
          this.item = item;
        }
        
        /// <summary>
        /// Field 0 of case 136.
        /// </summary>
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 136, 0)]
        [System.Diagnostics.DebuggerNonUserCode()]
        public string Item {
          [System.Diagnostics.DebuggerNonUserCode()]
          get {
            return this.item;
          }
        }
      }
      
      /// <summary>
      /// Case 137.
      /// </summary>
      [System.Serializable()]
      [System.Runtime.CompilerServices.SpecialName()]
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(@token.dz))]
      public class CURRENTCUBEMEMBER : Pelvazo.Mdx.Parser.Pars.token {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        /// <summary>
        /// Tag 137.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        internal CURRENTCUBEMEMBER(string item) : 
            base(137) {
          this.item = item;
        }
        
        /// <summary>
        /// Field 0 of case 137.
        /// </summary>
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 137, 0)]
        [System.Diagnostics.DebuggerNonUserCode()]
        public string Item {
          [System.Diagnostics.DebuggerNonUserCode()]
          get {
            return this.item;
          }
        }
      }
      
      /// <summary>
      /// Case 138.
      /// </summary>
      [System.Serializable()]
      [System.Runtime.CompilerServices.SpecialName()]
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(@token.ea))]
      public class CURRENTMEMBER : Pelvazo.Mdx.Parser.Pars.token {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        /// <summary>
        /// Tag 138.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        internal CURRENTMEMBER(string item) : 
            base(138) {
          this.item = item;
        }
        
        /// <summary>
        /// Field 0 of case 138.
        /// </summary>
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 138, 0)]
        [System.Diagnostics.DebuggerNonUserCode()]
        public string Item {
          [System.Diagnostics.DebuggerNonUserCode()]
          get {
            return this.item;
          }
        }
      }
      
      /// <summary>
      /// Case 139. DEFAULT_MEMBER, with an underscore, and DEFAULTMEMBER at 140 are different cases
      /// with different tags.
      /// </summary>
      [System.Serializable()]
      [System.Runtime.CompilerServices.SpecialName()]
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(@token.eb))]
      public class DEFAULT_MEMBER : Pelvazo.Mdx.Parser.Pars.token {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        /// <summary>
        /// Tag 139.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        internal DEFAULT_MEMBER(string item) : 
            base(139) {
          this.item = item;
        }
        
        /// <summary>
        /// Field 0 of case 139.
        /// </summary>
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 139, 0)]
        [System.Diagnostics.DebuggerNonUserCode()]
        public string Item {
          [System.Diagnostics.DebuggerNonUserCode()]
          get {
            return this.item;
          }
        }
      }
      
      /// <summary>
      /// Case 140.
      /// </summary>
      [System.Serializable()]
      [System.Runtime.CompilerServices.SpecialName()]
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(@token.ec))]
      public class DEFAULTMEMBER : Pelvazo.Mdx.Parser.Pars.token {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        /// <summary>
        /// Tag 140.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        internal DEFAULTMEMBER(string item) : 
            base(140) {
          this.item = item;
        }
        
        /// <summary>
        /// Field 0 of case 140.
        /// </summary>
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 140, 0)]
        [System.Diagnostics.DebuggerNonUserCode()]
        public string Item {
          [System.Diagnostics.DebuggerNonUserCode()]
          get {
            return this.item;
          }
        }
      }
      
      /// <summary>
      /// Case 141; DESCENDANTS at 142 and DESCRIPTION after it are separate cases.
      /// </summary>
      [System.Serializable()]
      [System.Runtime.CompilerServices.SpecialName()]
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(@token.ed))]
      public class DESC : Pelvazo.Mdx.Parser.Pars.token {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        /// <summary>
        /// Tag 141.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        internal DESC(string item) : 
            base(141) {
          this.item = item;
        }
        
        /// <summary>
        /// Field 0 of case 141.
        /// </summary>
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 141, 0)]
        [System.Diagnostics.DebuggerNonUserCode()]
        public string Item {
          [System.Diagnostics.DebuggerNonUserCode()]
          get {
            return this.item;
          }
        }
      }
      
      /// <summary>
      /// Case 142, the highest tag passed to a base constructor in this file.
      /// </summary>
      [System.Serializable()]
      [System.Runtime.CompilerServices.SpecialName()]
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(@token.ee))]
      public class DESCENDANTS : Pelvazo.Mdx.Parser.Pars.token {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
        /// <summary>
        /// Tag 142.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        internal DESCENDANTS(string item) : 
            base(142) {
          this.item = item;
        }
        
        /// <summary>
        /// Field 0 of case 142, paired with base(142).
        /// </summary>
        [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.Field, 142, 0)]
        [System.Diagnostics.DebuggerNonUserCode()]
        public string Item {
          [System.Diagnostics.DebuggerNonUserCode()]
          get {
            return this.item;
          }
        }
      }
      
      [System.Serializable()]
      [System.Runtime.CompilerServices.SpecialName()]
      [System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
      [System.Diagnostics.DebuggerTypeProxy(typeof(@token.ef))]
      public partial class DESCRIPTION : Pelvazo.Mdx.Parser.Pars.token {
        /// <summary>
        /// Holds the string for DESCRIPTION, hidden from debugger windows like the item field of
        /// every other case; being readonly, it can be set only during construction.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly string item;
      }
    }
  }
}

#pragma warning restore 1591
