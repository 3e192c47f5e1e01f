/*
 * Provides, for the token cases from ITEM to RECURSIVE, a static factory that wraps a string in
 * the matching nested case type and returns it typed as the base token. Each factory but the last
 * is paired with an Is property that reports whether a token carries that case's tag number.
 * Factory and property are tied together only by a number: the CompilationMapping attribute on the
 * factory records it, and the property compares this.Tag with the same value. The numbers rise by
 * one per case, from 180 for ITEM to 221 for RECURSIVE, so no two Is checks test the same value.
 */
using Microsoft.FSharp.Core;

namespace Pelvazo.Mdx.Parser
{
  public static partial class Pars
  {
    public partial class token : global::System.IEquatable<token>, global::System.Collections.IStructuralEquatable, global::System.IComparable<token>, global::System.IComparable, global::System.Collections.IStructuralComparable
    {
      /// <summary>
      /// The CompilationMapping attribute marks NewITEM as a union-case constructor and records 180
      /// as its case number. IsITEM tests that same number, so changing one without the other makes
      /// IsITEM disagree with the case it names.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 180)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewITEM(string item)
      {
        // The item string goes to the ITEM constructor with no null or empty check here. The
        // result is typed as the base token, so callers must read Tag or an Is property to learn
        // which case they hold.
        return new global::Pelvazo.Mdx.Parser.Pars.token.ITEM(item);
      }
      /// <summary>
      /// DebuggerBrowsable with Never hides IsITEM from the debugger's variable windows.
      /// DebuggerNonUserCode on the property and its getter lets the debugger step over it instead
      /// of into it.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsITEM { [global::System.Diagnostics.DebuggerNonUserCode] get {
          // This is a plain integer comparison with no type test. A token whose Tag is 180 reads
          // true here, and any other tag, such as 181, reads false.
          return this.Tag == 180;
        } }
      /// <summary>
      /// LAG is recorded as case 181, one past ITEM's 180. Adding a case between them would mean
      /// renumbering every later attribute and its Is check together.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 181)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewLAG(string item)
      {
        // Every call allocates a new LAG object, so two calls with the same string give two
        // distinct references. Whether they compare equal depends on the token type's declared
        // IEquatable and IComparable behaviour, not on this factory.
        return new global::Pelvazo.Mdx.Parser.Pars.token.LAG(item);
      }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsLAG { [global::System.Diagnostics.DebuggerNonUserCode] get {
          // IsLAG is true only for Tag 181. A token with Tag 185, the number recorded for LEAD,
          // reads false here even though both cases carry a string.
          return this.Tag == 181;
        } }
      /// <summary>
      /// LASTCHILD takes case number 182, and IsLASTCHILD checks the same value.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 182)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewLASTCHILD(string item)
      {
        // The string argument is stored by the LASTCHILD case, not here. This method only chooses
        // the concrete type and widens the result to token.
        return new global::Pelvazo.Mdx.Parser.Pars.token.LASTCHILD(item);
      }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsLASTCHILD { [global::System.Diagnostics.DebuggerNonUserCode] get {
          // For a token with Tag 182 this returns true. For Tag 184, the LASTSIBLING number, it
          // returns false, because the check is for equality, not a range.
          return this.Tag == 182;
        } }
      /// <summary>
      /// LASTPERIODS is case 183. The attribute value and the literal in IsLASTPERIODS must stay
      /// equal.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 183)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewLASTPERIODS(string item)
      {
        // Like every factory in this file, this one has exactly one statement and makes no
        // decision. Any validation of item has to happen in the caller or in the case constructor.
        return new global::Pelvazo.Mdx.Parser.Pars.token.LASTPERIODS(item);
      }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsLASTPERIODS { [global::System.Diagnostics.DebuggerNonUserCode] get {
          // Only Tag 183 yields true. Tags 182 and 184 on either side yield false.
          return this.Tag == 183;
        } }
      /// <summary>
      /// LASTSIBLING is recorded as case 184.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 184)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewLASTSIBLING(string item)
      {
        // A LASTSIBLING token made here answers IsLASTSIBLING through its Tag value, so that value
        // must match 184 for the check below to hold.
        return new global::Pelvazo.Mdx.Parser.Pars.token.LASTSIBLING(item);
      }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsLASTSIBLING { [global::System.Diagnostics.DebuggerNonUserCode] get {
          // A token built by NewLASTSIBLING should read true here and false for IsLASTCHILD, whose
          // test is 182.
          return this.Tag == 184;
        } }
      /// <summary>
      /// LEAD takes case number 185, continuing the unbroken run from 180.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 185)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewLEAD(string item)
      {
        // The returned object is a new LEAD instance. The factory keeps no reference to it and
        // shares no state between calls.
        return new global::Pelvazo.Mdx.Parser.Pars.token.LEAD(item);
      }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsLEAD { [global::System.Diagnostics.DebuggerNonUserCode] get {
          // This tests only the number 185. It does not look at the item string, so two LEAD
          // tokens with different text both read true.
          return this.Tag == 185;
        } }
      /// <summary>
      /// LEAVES is case 186.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 186)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewLEAVES(string item)
      {
        // The item argument is passed through as given. An empty string reaches the LEAVES
        // constructor just as a non-empty one does.
        return new global::Pelvazo.Mdx.Parser.Pars.token.LEAVES(item);
      }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsLEAVES { [global::System.Diagnostics.DebuggerNonUserCode] get {
          // Tag 186 maps to true. A LEVEL token, whose number is 187, reads false.
          return this.Tag == 186;
        } }
      /// <summary>
      /// LEVEL is recorded as 187 and LEVELS as 188, so the singular and plural forms are distinct
      /// cases with distinct checks.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 187)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewLEVEL(string item)
      {
        // A new LEVEL object is returned typed as token, which hides the concrete case from the
        // caller.
        return new global::Pelvazo.Mdx.Parser.Pars.token.LEVEL(item);
      }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsLEVEL { [global::System.Diagnostics.DebuggerNonUserCode] get {
          // Because IsLEVEL compares with 187 exactly, a LEVELS token with Tag 188 is never
          // mistaken for LEVEL.
          return this.Tag == 187;
        } }
      /// <summary>
      /// LEVELS is case 188, the next number after LEVEL.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 188)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewLEVELS(string item)
      {
        return new global::Pelvazo.Mdx.Parser.Pars.token.LEVELS(item);
      }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsLEVELS { [global::System.Diagnostics.DebuggerNonUserCode] get {
          // True only for Tag 188.
          return this.Tag == 188;
        } }
      /// <summary>
      /// LINKMEMBER is recorded as case number 189.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 189)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewLINKMEMBER(string item)
      {
        // This is a single constructor call with no branching. Any exception would come from the
        // LINKMEMBER constructor itself.
        return new global::Pelvazo.Mdx.Parser.Pars.token.LINKMEMBER(item);
      }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsLINKMEMBER { [global::System.Diagnostics.DebuggerNonUserCode] get {
          // This compares Tag with 189. The DebuggerBrowsable and DebuggerNonUserCode attributes
          // above it change only how the debugger treats the property, not its result.
          return this.Tag == 189;
        } }
      /// <summary>
      /// The five LINREG cases take the consecutive numbers 190 through 194, starting here with
      /// LINREGINTERCEPT at 190.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 190)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewLINREGINTERCEPT(string item)
      {
        // The item string is forwarded to LINREGINTERCEPT unchanged.
        return new global::Pelvazo.Mdx.Parser.Pars.token.LINREGINTERCEPT(item);
      }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsLINREGINTERCEPT { [global::System.Diagnostics.DebuggerNonUserCode] get {
          // Tag 190 gives true. Tag 191, the LINREGPOINT number, gives false.
          return this.Tag == 190;
        } }
      /// <summary>
      /// LINREGPOINT is case 191.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 191)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewLINREGPOINT(string item)
      {
        return new global::Pelvazo.Mdx.Parser.Pars.token.LINREGPOINT(item);
      }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsLINREGPOINT { [global::System.Diagnostics.DebuggerNonUserCode] get {
          // A token with Tag 191 reads true here and false for each of the other LINREG checks at
          // 190, 192, 193 and 194.
          return this.Tag == 191;
        } }
      /// <summary>
      /// LINREGR2 is case number 192.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 192)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewLINREGR2(string item)
      {
        return new global::Pelvazo.Mdx.Parser.Pars.token.LINREGR2(item);
      }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsLINREGR2 { [global::System.Diagnostics.DebuggerNonUserCode] get {
          // This tests only 192, so it picks out LINREGR2 among the five LINREG cases.
          return this.Tag == 192;
        } }
      /// <summary>
      /// LINREGSLOPE is recorded as 193.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 193)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewLINREGSLOPE(string item)
      {
        return new global::Pelvazo.Mdx.Parser.Pars.token.LINREGSLOPE(item);
      }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsLINREGSLOPE { [global::System.Diagnostics.DebuggerNonUserCode] get {
          // A match on 193 alone makes this true.
          return this.Tag == 193;
        } }
      /// <summary>
      /// LINREGVARIANCE, at 194, closes the LINREG run.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 194)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewLINREGVARIANCE(string item)
      {
        return new global::Pelvazo.Mdx.Parser.Pars.token.LINREGVARIANCE(item);
      }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsLINREGVARIANCE { [global::System.Diagnostics.DebuggerNonUserCode] get {
          // True only when Tag is 194.
          return this.Tag == 194;
        } }
      /// <summary>
      /// LOOKUPCUBE is case 195.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 195)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewLOOKUPCUBE(string item)
      {
        // Each call creates a separate LOOKUPCUBE instance around the given string.
        return new global::Pelvazo.Mdx.Parser.Pars.token.LOOKUPCUBE(item);
      }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsLOOKUPCUBE { [global::System.Diagnostics.DebuggerNonUserCode] get {
          // This returns true for Tag 195 and false otherwise.
          return this.Tag == 195;
        } }
      /// <summary>
      /// MAX is case 196, and MIN further down is 201. The two are far apart in numbering, so no
      /// range test could group them.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 196)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewMAX(string item)
      {
        // The item string is passed unchanged into the MAX case.
        return new global::Pelvazo.Mdx.Parser.Pars.token.MAX(item);
      }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsMAX { [global::System.Diagnostics.DebuggerNonUserCode] get {
          // A token with Tag 196 reads true for IsMAX and false for IsMIN, because 196 differs
          // from 201.
          return this.Tag == 196;
        } }
      /// <summary>
      /// MEDIAN is recorded as case 197.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 197)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewMEDIAN(string item)
      {
        return new global::Pelvazo.Mdx.Parser.Pars.token.MEDIAN(item);
      }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsMEDIAN { [global::System.Diagnostics.DebuggerNonUserCode] get {
          // Tag 197 alone satisfies this check.
          return this.Tag == 197;
        } }
      /// <summary>
      /// MEMBER is 198, MEMBERS is 199 and MEMBERTOSTR is 200. Each is a separate case with its own
      /// equality test.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 198)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewMEMBER(string item)
      {
        // This returns a new MEMBER object typed as token.
        return new global::Pelvazo.Mdx.Parser.Pars.token.MEMBER(item);
      }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsMEMBER { [global::System.Diagnostics.DebuggerNonUserCode] get {
          // Only Tag 198 matches. MEMBERS tokens with Tag 199 read false here.
          return this.Tag == 198;
        } }
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 199)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewMEMBERS(string item)
      {
        return new global::Pelvazo.Mdx.Parser.Pars.token.MEMBERS(item);
      }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsMEMBERS { [global::System.Diagnostics.DebuggerNonUserCode] get {
          // This is true for 199 only, so it does not overlap IsMEMBER at 198.
          return this.Tag == 199;
        } }
      /// <summary>
      /// MEMBERTOSTR takes case number 200.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 200)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewMEMBERTOSTR(string item)
      {
        return new global::Pelvazo.Mdx.Parser.Pars.token.MEMBERTOSTR(item);
      }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsMEMBERTOSTR { [global::System.Diagnostics.DebuggerNonUserCode] get {
          // Tag 200 gives true, and neighbouring numbers give false.
          return this.Tag == 200;
        } }
      /// <summary>
      /// MIN is case 201.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 201)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewMIN(string item)
      {
        return new global::Pelvazo.Mdx.Parser.Pars.token.MIN(item);
      }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsMIN { [global::System.Diagnostics.DebuggerNonUserCode] get {
          // This compares Tag with 201.
          return this.Tag == 201;
        } }
      /// <summary>
      /// MTD is 202 and QTD, further down, is 219. The two are separate checks with no shared
      /// grouping.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 202)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewMTD(string item)
      {
        return new global::Pelvazo.Mdx.Parser.Pars.token.MTD(item);
      }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsMTD { [global::System.Diagnostics.DebuggerNonUserCode] get {
          // True only for Tag 202.
          return this.Tag == 202;
        } }
      /// <summary>
      /// NAME is case 203 and NAMETOSET is 204.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 203)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewNAME(string item)
      {
        return new global::Pelvazo.Mdx.Parser.Pars.token.NAME(item);
      }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsNAME { [global::System.Diagnostics.DebuggerNonUserCode] get {
          // A NAMETOSET token, Tag 204, reads false here even though its name begins with NAME.
          // The test is on the number, not the text.
          return this.Tag == 203;
        } }
      /// <summary>
      /// NAMETOSET is recorded as 204.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 204)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewNAMETOSET(string item)
      {
        return new global::Pelvazo.Mdx.Parser.Pars.token.NAMETOSET(item);
      }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsNAMETOSET { [global::System.Diagnostics.DebuggerNonUserCode] get {
          return this.Tag == 204;
        } }
      /// <summary>
      /// NEXTMEMBER is case 205, and PREVMEMBER is 217.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 205)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewNEXTMEMBER(string item)
      {
        return new global::Pelvazo.Mdx.Parser.Pars.token.NEXTMEMBER(item);
      }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsNEXTMEMBER { [global::System.Diagnostics.DebuggerNonUserCode] get {
          // Tag 205 alone gives true.
          return this.Tag == 205;
        } }
      /// <summary>
      /// NO_ALLOCATION is 206 and NO_PROPERTIES is 207. The underscores are part of both the
      /// factory and property names.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 206)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewNO_ALLOCATION(string item)
      {
        return new global::Pelvazo.Mdx.Parser.Pars.token.NO_ALLOCATION(item);
      }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsNO_ALLOCATION { [global::System.Diagnostics.DebuggerNonUserCode] get {
          // This compares with 206.
          return this.Tag == 206;
        } }
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 207)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewNO_PROPERTIES(string item)
      {
        return new global::Pelvazo.Mdx.Parser.Pars.token.NO_PROPERTIES(item);
      }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsNO_PROPERTIES { [global::System.Diagnostics.DebuggerNonUserCode] get {
          // True only when Tag equals 207.
          return this.Tag == 207;
        } }
      /// <summary>
      /// NONEMPTYCROSSJOIN takes case number 208.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 208)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewNONEMPTYCROSSJOIN(string item)
      {
        return new global::Pelvazo.Mdx.Parser.Pars.token.NONEMPTYCROSSJOIN(item);
      }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsNONEMPTYCROSSJOIN { [global::System.Diagnostics.DebuggerNonUserCode] get {
          // A token with Tag 208 reads true here.
          return this.Tag == 208;
        } }
      /// <summary>
      /// NOT_RELATED_TO_FACTS is case 209.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 209)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewNOT_RELATED_TO_FACTS(string item)
      {
        return new global::Pelvazo.Mdx.Parser.Pars.token.NOT_RELATED_TO_FACTS(item);
      }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsNOT_RELATED_TO_FACTS { [global::System.Diagnostics.DebuggerNonUserCode] get {
          // This checks 209 and nothing else.
          return this.Tag == 209;
        } }
      /// <summary>
      /// OPENINGPERIOD is recorded as 210.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 210)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewOPENINGPERIOD(string item)
      {
        return new global::Pelvazo.Mdx.Parser.Pars.token.OPENINGPERIOD(item);
      }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsOPENINGPERIOD { [global::System.Diagnostics.DebuggerNonUserCode] get {
          // True for Tag 210.
          return this.Tag == 210;
        } }
      /// <summary>
      /// PAGES is case 211.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 211)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewPAGES(string item)
      {
        return new global::Pelvazo.Mdx.Parser.Pars.token.PAGES(item);
      }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsPAGES { [global::System.Diagnostics.DebuggerNonUserCode] get {
          // Only Tag 211 matches this check.
          return this.Tag == 211;
        } }
      /// <summary>
      /// PARALLELPERIOD is 212, PARENT is 213 and PERIODSTODATE is 214, in that order.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 212)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewPARALLELPERIOD(string item)
      {
        return new global::Pelvazo.Mdx.Parser.Pars.token.PARALLELPERIOD(item);
      }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsPARALLELPERIOD { [global::System.Diagnostics.DebuggerNonUserCode] get {
          // This compares Tag with 212.
          return this.Tag == 212;
        } }
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 213)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewPARENT(string item)
      {
        // The item argument is forwarded to the PARENT case with no checks.
        return new global::Pelvazo.Mdx.Parser.Pars.token.PARENT(item);
      }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsPARENT { [global::System.Diagnostics.DebuggerNonUserCode] get {
          // True only for Tag 213.
          return this.Tag == 213;
        } }
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 214)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewPERIODSTODATE(string item)
      {
        return new global::Pelvazo.Mdx.Parser.Pars.token.PERIODSTODATE(item);
      }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsPERIODSTODATE { [global::System.Diagnostics.DebuggerNonUserCode] get {
          // This tests 214.
          return this.Tag == 214;
        } }
      /// <summary>
      /// POST is case 215 and PREDICT is 216.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 215)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewPOST(string item)
      {
        return new global::Pelvazo.Mdx.Parser.Pars.token.POST(item);
      }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsPOST { [global::System.Diagnostics.DebuggerNonUserCode] get {
          // Tag 215 alone gives true.
          return this.Tag == 215;
        } }
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 216)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewPREDICT(string item)
      {
        return new global::Pelvazo.Mdx.Parser.Pars.token.PREDICT(item);
      }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsPREDICT { [global::System.Diagnostics.DebuggerNonUserCode] get {
          // This compares with 216.
          return this.Tag == 216;
        } }
      /// <summary>
      /// PREVMEMBER is case 217, the counterpart of NEXTMEMBER at 205.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 217)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewPREVMEMBER(string item)
      {
        return new global::Pelvazo.Mdx.Parser.Pars.token.PREVMEMBER(item);
      }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsPREVMEMBER { [global::System.Diagnostics.DebuggerNonUserCode] get {
          // A NEXTMEMBER token, Tag 205, reads false here.
          return this.Tag == 217;
        } }
      /// <summary>
      /// PROPERTIES is 218. NO_PROPERTIES, at 207, is a different case.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 218)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewPROPERTIES(string item)
      {
        return new global::Pelvazo.Mdx.Parser.Pars.token.PROPERTIES(item);
      }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsPROPERTIES { [global::System.Diagnostics.DebuggerNonUserCode] get {
          // Only Tag 218 matches, so a NO_PROPERTIES token with Tag 207 reads false.
          return this.Tag == 218;
        } }
      /// <summary>
      /// QTD is recorded as case 219.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 219)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewQTD(string item)
      {
        return new global::Pelvazo.Mdx.Parser.Pars.token.QTD(item);
      }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsQTD { [global::System.Diagnostics.DebuggerNonUserCode] get {
          // True only for Tag 219.
          return this.Tag == 219;
        } }
      /// <summary>
      /// RANK is case 220.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 220)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewRANK(string item)
      {
        return new global::Pelvazo.Mdx.Parser.Pars.token.RANK(item);
      }
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsRANK { [global::System.Diagnostics.DebuggerNonUserCode] get {
          // This compares Tag with 220.
          return this.Tag == 220;
        } }
      /// <summary>
      /// RECURSIVE is recorded as 221, the highest number assigned in this range.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 221)]
      public static global::Pelvazo.Mdx.Parser.Pars.token NewRECURSIVE(string item)
      {
        // Like the other factories, this wraps item in a new RECURSIVE object and returns it typed
        // as token.
        return new global::Pelvazo.Mdx.Parser.Pars.token.RECURSIVE(item);
      }
    }
  }
}
