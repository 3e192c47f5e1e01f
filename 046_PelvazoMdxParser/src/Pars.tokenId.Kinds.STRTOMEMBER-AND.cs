/*
 * Holds, within the nested tokenId type of the static Pars class, the token cases that carry no
 * data and are numbered 232 through 260, from STRTOMEMBER to AND. Each case has three parts that
 * work together: a hidden static readonly field holding its one shared instance, a static TOKEN_
 * property that returns that field, and an instance IsTOKEN_ property that tests the integer Tag.
 * Callers get a token through the static property and classify any token by its Tag, so each
 * case's number must agree between its CompilationMapping attribute and its Is test. None of these
 * getters change state, so they can be called in any order once type initialization has run.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace Pelvazo.Mdx.Parser
{
  public static partial class Pars
  {
    public sealed partial class tokenId : global::System.IEquatable<tokenId>, global::System.Collections.IStructuralEquatable, global::System.IComparable<tokenId>, global::System.IComparable, global::System.Collections.IStructuralComparable
    {
      /// <summary>
      /// This field holds the one shared instance for a case that carries no data. It is hidden
      /// from debugger views and is reached through the TOKEN_STRTOMEMBER property.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly tokenId _unique_TOKEN_STRTOMEMBER;

      /// <summary>
      /// Backs TOKEN_STRTOSET, case 233. The property returns this one reference every time, so two
      /// STRTOSET tokens taken from it are the same object as well as equal by Tag.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly tokenId _unique_TOKEN_STRTOSET;

      /// <summary>
      /// Shared instance for STRTOTUPLE, case 234, returned unchanged by TOKEN_STRTOTUPLE, so no
      /// object is built when a caller asks for this token.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly tokenId _unique_TOKEN_STRTOTUPLE;

      /// <summary>
      /// Shared instance for STRTOVALUE, case 235. A different tokenId object whose Tag is 235
      /// would still pass IsTOKEN_STRTOVALUE, because that test never looks at this reference.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly tokenId _unique_TOKEN_STRTOVALUE;

      /// <summary>
      /// Holds the SUBSET case, 236. A static readonly field can be assigned only during type
      /// initialization, so every later read of TOKEN_SUBSET sees the same object.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly tokenId _unique_TOKEN_SUBSET;

      /// <summary>
      /// Shared instance for SUM, case 237, the single object that TOKEN_SUM hands out.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly tokenId _unique_TOKEN_SUM;

      /// <summary>
      /// Shared instance for TAIL, case 238. Like the other per-case fields, it is hidden from
      /// debugger variable windows so that the long run of fields does not crowd the view.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly tokenId _unique_TOKEN_TAIL;

      /// <summary>
      /// Shared instance for THIS, case 239, returned by TOKEN_THIS.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly tokenId _unique_TOKEN_THIS;

      /// <summary>
      /// Shared instance for TOGGLEDRILLSTATE, case 240, which TOKEN_TOGGLEDRILLSTATE returns as
      /// is.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly tokenId _unique_TOKEN_TOGGLEDRILLSTATE;

      /// <summary>
      /// First of the three top-N instances: TOPCOUNT is case 241, and TOPPERCENT and TOPSUM take
      /// the next two fields at 242 and 243.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly tokenId _unique_TOKEN_TOPCOUNT;

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly tokenId _unique_TOKEN_TOPPERCENT;

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly tokenId _unique_TOKEN_TOPSUM;

      /// <summary>
      /// This holds a token object, not a bool. Of the Is tests here, only IsTOKEN_TRUE accepts a
      /// token whose Tag is 244.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly tokenId _unique_TOKEN_TRUE;

      /// <summary>
      /// Shared instance for TUPLETOSTR, case 245. It and the STRTOTUPLE field at 234 are separate
      /// objects with separate Tags.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly tokenId _unique_TOKEN_TUPLETOSTR;

      /// <summary>
      /// Shared instance for UNION, case 246, returned by TOKEN_UNION.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly tokenId _unique_TOKEN_UNION;

      /// <summary>
      /// Shared instance for UNIQUENAME, case 247.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly tokenId _unique_TOKEN_UNIQUENAME;

      /// <summary>
      /// The allocation fields follow in order: equal allocation at 248 here, then weighted
      /// allocation at 249 and weighted increment at 250.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly tokenId _unique_TOKEN_USE_EQUAL_ALLOCATION;

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly tokenId _unique_TOKEN_USE_WEIGHTED_ALLOCATION;

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly tokenId _unique_TOKEN_USE_WEIGHTED_INCREMENT;

      /// <summary>
      /// Plain USERNAME, case 251. The bracketed form has its own field next, so the two are never
      /// the same reference.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly tokenId _unique_TOKEN_USERNAME;

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly tokenId _unique_TOKEN_USERNAME_BRACKETED;

      /// <summary>
      /// Shared instance for VALIDMEASURE, case 253.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly tokenId _unique_TOKEN_VALIDMEASURE;

      /// <summary>
      /// The VALUE case, 254, is distinct from STRTOVALUE at 235. The two fields are different
      /// objects with different Tags.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly tokenId _unique_TOKEN_VALUE;

      /// <summary>
      /// Shared instance for VAR, case 255. VARP has its own field next at 256.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly tokenId _unique_TOKEN_VAR;

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly tokenId _unique_TOKEN_VARP;

      /// <summary>
      /// Shared instance for VISUALTOTALS, case 257.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly tokenId _unique_TOKEN_VISUALTOTALS;

      /// <summary>
      /// Shared instance for WTD, case 258.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly tokenId _unique_TOKEN_WTD;

      /// <summary>
      /// YTD, case 259, is the last field in this alphabetical run. Its number is one below the 260
      /// used by the field that follows it.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly tokenId _unique_TOKEN_YTD;

      /// <summary>
      /// AND's field is declared after YTD even though its name sorts first. The number it answers
      /// to is the 260 given on the TOKEN_AND property, not its position in this list.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly tokenId _unique_TOKEN_AND;

      /// <summary>
      /// Tag is the only state the Is properties read, and each test is a plain integer comparison.
      /// For example, a token with Tag 241 answers true to IsTOKEN_TOPCOUNT and false to every
      /// other test here.
      /// </summary>
      /// <summary>
      /// DebuggerBrowsable Never keeps the long list of per-case flags out of debugger variable
      /// windows, where it would bury Tag. DebuggerNonUserCode lets the debugger step over these
      /// one-line getters.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsTOKEN_STRIPCALCULATEDMEMBERS
      {
        // The getter carries DebuggerNonUserCode as well, so stepping into a case test does not
        // stop inside it.
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          // Case 231 sits directly before STRTOMEMBER at 232. From here the numbers climb by one
          // through 260, so the 29 cases from STRTOMEMBER to AND have no gaps.
          return this.Tag == 231;
        }
      }

      /// <summary>
      /// The property is static, so no token is needed to reach it. It and the field behind it are
      /// both hidden from debugger views, which leaves Tag as the visible way to tell cases apart
      /// while debugging.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public static tokenId TOKEN_STRTOMEMBER
      {
        // The number in this attribute is the union case number for STRTOMEMBER. It must stay
        // equal to the 232 that IsTOKEN_STRTOMEMBER compares Tag against. If the two drift apart,
        // building the case by number and testing it by Tag would disagree about which token it
        // is.
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 232)]
        get
        {
          // This returns the shared static field rather than a new object, so every read of
          // TOKEN_STRTOMEMBER yields the same reference. The field is readonly, so it cannot be
          // reassigned once type initialization ends.
          return global::Pelvazo.Mdx.Parser.Pars.tokenId._unique_TOKEN_STRTOMEMBER;
        }
      }

      /// <summary>
      /// Instance test for STRTOMEMBER. Calling it through a null tokenId reference fails at the
      /// call site before the getter runs, so a caller must hold a real token.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsTOKEN_STRTOMEMBER
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          // This compares by Tag rather than by reference. It holds for any tokenId whose Tag is
          // 232, not only the shared STRTOMEMBER instance.
          return this.Tag == 232;
        }
      }

      /// <summary>
      /// Returns the case-233 instance. Repeated reads return one reference, so a caller may keep
      /// the value or read the property again and get the same result.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public static tokenId TOKEN_STRTOSET
      {
        // STRTOSET is case 233. Keep this number equal to the value IsTOKEN_STRTOSET checks.
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 233)]
        get
        {
          // The fully qualified path names the field without relying on using directives or on any
          // nearer member that shares a name with tokenId or Pars.
          return global::Pelvazo.Mdx.Parser.Pars.tokenId._unique_TOKEN_STRTOSET;
        }
      }

      /// <summary>
      /// Instance test for case 233. It reads Tag afresh on each call and stores no result of its
      /// own.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsTOKEN_STRTOSET
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          // Example: a token with Tag 233 yields true here, and one with Tag 234, such as a
          // STRTOTUPLE token, yields false.
          return this.Tag == 233;
        }
      }

      /// <summary>
      /// Static accessor for the case-234 token. It does no work beyond reading the field.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public static tokenId TOKEN_STRTOTUPLE
      {
        // STRTOTUPLE is case 234, and STRTOVALUE follows at 235. The four string conversions
        // STRTOMEMBER through STRTOVALUE occupy 232 to 235 in order.
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 234)]
        get
        {
          // Returns the shared field, not a new tokenId, so reference equality with earlier reads
          // holds.
          return global::Pelvazo.Mdx.Parser.Pars.tokenId._unique_TOKEN_STRTOTUPLE;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsTOKEN_STRTOTUPLE
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          // Example: Tag 234 gives true, while Tag 245, the TUPLETOSTR case, gives false, so the
          // two conversion directions are kept apart.
          return this.Tag == 234;
        }
      }

      /// <summary>
      /// Static accessor for STRTOVALUE. It follows the same pattern as the three string
      /// conversions before it.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public static tokenId TOKEN_STRTOVALUE
      {
        // STRTOVALUE is case 235, and this number must stay equal to the 235 that
        // IsTOKEN_STRTOVALUE tests. If they differ, the token returned here would fail its own
        // test.
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 235)]
        get
        {
          return global::Pelvazo.Mdx.Parser.Pars.tokenId._unique_TOKEN_STRTOVALUE;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsTOKEN_STRTOVALUE
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          // Example: Tag 235 gives true, while Tag 254, the VALUE case, gives false even though
          // both names end in VALUE.
          return this.Tag == 235;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public static tokenId TOKEN_SUBSET
      {
        // SUBSET is case 236 and must match the 236 tested by IsTOKEN_SUBSET.
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 236)]
        get
        {
          // Returns the case-236 instance without copying it or allocating anything.
          return global::Pelvazo.Mdx.Parser.Pars.tokenId._unique_TOKEN_SUBSET;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsTOKEN_SUBSET
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          // Only Tag 236 passes. The neighbours 235 and 237 both give false, because every test
          // here matches one exact number rather than a range.
          return this.Tag == 236;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public static tokenId TOKEN_SUM
      {
        // SUM is case 237. It is a separate case from TOPSUM at 243, so IsTOKEN_SUM is false for a
        // TOPSUM token.
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 237)]
        get
        {
          // Same pattern as the other accessors: one read of the shared readonly field.
          return global::Pelvazo.Mdx.Parser.Pars.tokenId._unique_TOKEN_SUM;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsTOKEN_SUM
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          // Example: Tag 237 gives true, while Tag 243 for TOPSUM gives false.
          return this.Tag == 237;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public static tokenId TOKEN_TAIL
      {
        // TAIL is case 238 and must match the 238 tested by IsTOKEN_TAIL.
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 238)]
        get
        {
          return global::Pelvazo.Mdx.Parser.Pars.tokenId._unique_TOKEN_TAIL;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsTOKEN_TAIL
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          // Example: Tag 238 gives true, while 239 for THIS gives false.
          return this.Tag == 238;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public static tokenId TOKEN_THIS
      {
        // THIS is case 239 and must match the check in IsTOKEN_THIS.
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 239)]
        get
        {
          // Returns the THIS token instance, which is a token value and has no link to the C# this
          // keyword used in the Is getters.
          return global::Pelvazo.Mdx.Parser.Pars.tokenId._unique_TOKEN_THIS;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsTOKEN_THIS
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          // Compares the receiver's Tag with 239. Here this is the C# receiver, not the THIS token
          // that the property tests for.
          return this.Tag == 239;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public static tokenId TOKEN_TOGGLEDRILLSTATE
      {
        // TOGGLEDRILLSTATE is case 240 and must match the 240 tested by IsTOKEN_TOGGLEDRILLSTATE.
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 240)]
        get
        {
          return global::Pelvazo.Mdx.Parser.Pars.tokenId._unique_TOKEN_TOGGLEDRILLSTATE;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsTOKEN_TOGGLEDRILLSTATE
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          // Example: Tag 240 gives true, and any other number, including 241 for TOPCOUNT, gives
          // false.
          return this.Tag == 240;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public static tokenId TOKEN_TOPCOUNT
      {
        // The top-N selections TOPCOUNT, TOPPERCENT and TOPSUM are three distinct cases, 241, 242
        // and 243. Each Is test accepts exactly one of them.
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 241)]
        get
        {
          // Returns the TOPCOUNT instance, case 241.
          return global::Pelvazo.Mdx.Parser.Pars.tokenId._unique_TOKEN_TOPCOUNT;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsTOKEN_TOPCOUNT
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          // Example: Tag 241 gives true, while 242 and 243 give false, which keeps TOPCOUNT apart
          // from TOPPERCENT and TOPSUM.
          return this.Tag == 241;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public static tokenId TOKEN_TOPPERCENT
      {
        // TOPPERCENT is case 242 and must match IsTOKEN_TOPPERCENT.
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 242)]
        get
        {
          return global::Pelvazo.Mdx.Parser.Pars.tokenId._unique_TOKEN_TOPPERCENT;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsTOKEN_TOPPERCENT
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          // Example: Tag 242 gives true, while 241 and 243 give false.
          return this.Tag == 242;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public static tokenId TOKEN_TOPSUM
      {
        // TOPSUM is case 243 and must match IsTOKEN_TOPSUM.
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 243)]
        get
        {
          return global::Pelvazo.Mdx.Parser.Pars.tokenId._unique_TOKEN_TOPSUM;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsTOKEN_TOPSUM
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          // Example: Tag 243 gives true, while 237, the plain SUM case, gives false.
          return this.Tag == 243;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public static tokenId TOKEN_TRUE
      {
        // TRUE is case 244 and must match IsTOKEN_TRUE.
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 244)]
        get
        {
          // Returns the TRUE token object. Callers compare it as a token, not as a bool.
          return global::Pelvazo.Mdx.Parser.Pars.tokenId._unique_TOKEN_TRUE;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsTOKEN_TRUE
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          // Example: Tag 244 gives true, and any other Tag gives false. The bool result comes from
          // the number alone and never from the token's name.
          return this.Tag == 244;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public static tokenId TOKEN_TUPLETOSTR
      {
        // TUPLETOSTR is case 245. It is distinct from STRTOTUPLE at 234, so the two conversion
        // directions never test equal by Tag.
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 245)]
        get
        {
          return global::Pelvazo.Mdx.Parser.Pars.tokenId._unique_TOKEN_TUPLETOSTR;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsTOKEN_TUPLETOSTR
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          // Example: Tag 245 gives true, while Tag 234 gives false.
          return this.Tag == 245;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public static tokenId TOKEN_UNION
      {
        // UNION is case 246 and must match the 246 tested by IsTOKEN_UNION.
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 246)]
        get
        {
          // Returns the shared case-246 instance.
          return global::Pelvazo.Mdx.Parser.Pars.tokenId._unique_TOKEN_UNION;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsTOKEN_UNION
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          // Example: Tag 246 gives true, while 245 and 247 give false.
          return this.Tag == 246;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public static tokenId TOKEN_UNIQUENAME
      {
        // UNIQUENAME is case 247 and must match IsTOKEN_UNIQUENAME.
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 247)]
        get
        {
          return global::Pelvazo.Mdx.Parser.Pars.tokenId._unique_TOKEN_UNIQUENAME;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsTOKEN_UNIQUENAME
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          // Example: Tag 247 gives true, and every other Tag gives false.
          return this.Tag == 247;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public static tokenId TOKEN_USE_EQUAL_ALLOCATION
      {
        // The three allocation options are separate cases: equal allocation 248, weighted
        // allocation 249 and weighted increment 250. A token answers true to only one of their
        // tests.
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 248)]
        get
        {
          // Returns the equal-allocation instance, case 248.
          return global::Pelvazo.Mdx.Parser.Pars.tokenId._unique_TOKEN_USE_EQUAL_ALLOCATION;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsTOKEN_USE_EQUAL_ALLOCATION
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          // Example: Tag 248 gives true, while 249 and 250, the two weighted cases, give false.
          return this.Tag == 248;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public static tokenId TOKEN_USE_WEIGHTED_ALLOCATION
      {
        // USE_WEIGHTED_ALLOCATION is case 249 and must match IsTOKEN_USE_WEIGHTED_ALLOCATION.
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 249)]
        get
        {
          return global::Pelvazo.Mdx.Parser.Pars.tokenId._unique_TOKEN_USE_WEIGHTED_ALLOCATION;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsTOKEN_USE_WEIGHTED_ALLOCATION
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          // Example: Tag 249 gives true, while 248 and 250 give false.
          return this.Tag == 249;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public static tokenId TOKEN_USE_WEIGHTED_INCREMENT
      {
        // USE_WEIGHTED_INCREMENT is case 250 and must match IsTOKEN_USE_WEIGHTED_INCREMENT.
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 250)]
        get
        {
          return global::Pelvazo.Mdx.Parser.Pars.tokenId._unique_TOKEN_USE_WEIGHTED_INCREMENT;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsTOKEN_USE_WEIGHTED_INCREMENT
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          // Example: Tag 250 gives true, while 249 gives false, so weighted allocation and
          // weighted increment stay separate.
          return this.Tag == 250;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public static tokenId TOKEN_USERNAME
      {
        // USERNAME is case 251. The bracketed form is its own case at 252, so IsTOKEN_USERNAME is
        // false for a bracketed token.
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 251)]
        get
        {
          return global::Pelvazo.Mdx.Parser.Pars.tokenId._unique_TOKEN_USERNAME;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsTOKEN_USERNAME
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          // Example: Tag 251 gives true, while Tag 252 for the bracketed form gives false.
          return this.Tag == 251;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public static tokenId TOKEN_USERNAME_BRACKETED
      {
        // USERNAME_BRACKETED is case 252 and must match the 252 tested by
        // IsTOKEN_USERNAME_BRACKETED.
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 252)]
        get
        {
          return global::Pelvazo.Mdx.Parser.Pars.tokenId._unique_TOKEN_USERNAME_BRACKETED;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsTOKEN_USERNAME_BRACKETED
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          // Example: Tag 252 gives true, while Tag 251 for the plain form gives false. A caller
          // that accepts both forms must therefore test both properties.
          return this.Tag == 252;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public static tokenId TOKEN_VALIDMEASURE
      {
        // VALIDMEASURE is case 253 and must match IsTOKEN_VALIDMEASURE.
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 253)]
        get
        {
          return global::Pelvazo.Mdx.Parser.Pars.tokenId._unique_TOKEN_VALIDMEASURE;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsTOKEN_VALIDMEASURE
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          // Example: Tag 253 gives true, and every other Tag gives false.
          return this.Tag == 253;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public static tokenId TOKEN_VALUE
      {
        // VALUE is case 254 and must match IsTOKEN_VALUE.
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 254)]
        get
        {
          return global::Pelvazo.Mdx.Parser.Pars.tokenId._unique_TOKEN_VALUE;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsTOKEN_VALUE
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          // Example: Tag 254 gives true, while 235 for STRTOVALUE gives false.
          return this.Tag == 254;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public static tokenId TOKEN_VAR
      {
        // VAR is case 255 and VARP is 256. They are separate cases, so a VARP token does not
        // satisfy IsTOKEN_VAR.
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 255)]
        get
        {
          return global::Pelvazo.Mdx.Parser.Pars.tokenId._unique_TOKEN_VAR;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsTOKEN_VAR
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          // Example: Tag 255 gives true, while 256 for VARP gives false.
          return this.Tag == 255;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public static tokenId TOKEN_VARP
      {
        // VARP is case 256 and must match IsTOKEN_VARP.
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 256)]
        get
        {
          return global::Pelvazo.Mdx.Parser.Pars.tokenId._unique_TOKEN_VARP;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsTOKEN_VARP
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          // Example: Tag 256 gives true, while 255 for VAR gives false. A caller that accepts both
          // must test both properties.
          return this.Tag == 256;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public static tokenId TOKEN_VISUALTOTALS
      {
        // VISUALTOTALS is case 257 and must match IsTOKEN_VISUALTOTALS.
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 257)]
        get
        {
          return global::Pelvazo.Mdx.Parser.Pars.tokenId._unique_TOKEN_VISUALTOTALS;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsTOKEN_VISUALTOTALS
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          // Example: Tag 257 gives true, while 258 for WTD gives false.
          return this.Tag == 257;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public static tokenId TOKEN_WTD
      {
        // The period-to-date cases WTD and YTD are 258 and 259. Each is tested only by its own Is
        // property.
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 258)]
        get
        {
          return global::Pelvazo.Mdx.Parser.Pars.tokenId._unique_TOKEN_WTD;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsTOKEN_WTD
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          // Example: Tag 258 gives true, while 259 for YTD gives false.
          return this.Tag == 258;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public static tokenId TOKEN_YTD
      {
        // YTD is case 259 and must match the 259 tested by IsTOKEN_YTD.
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 259)]
        get
        {
          return global::Pelvazo.Mdx.Parser.Pars.tokenId._unique_TOKEN_YTD;
        }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsTOKEN_YTD
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          // Example: Tag 259 gives true, while 260, the AND case, gives false.
          return this.Tag == 259;
        }
      }

      /// <summary>
      /// Like the other accessors, this static property is hidden from debugger views and is marked
      /// so the debugger steps over it. It does nothing but read a field.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public static tokenId TOKEN_AND
      {
        // AND takes case 260, one past YTD at 259. Its place in the numbering follows the end of
        // this run, not where its name would sort. Any code that switches on Tag must treat 260 as
        // AND.
        [global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 260)]
        get
        {
          // Returns the field declared last in this group, so every read of TOKEN_AND yields the
          // same instance.
          return global::Pelvazo.Mdx.Parser.Pars.tokenId._unique_TOKEN_AND;
        }
      }
    }
  }
}
