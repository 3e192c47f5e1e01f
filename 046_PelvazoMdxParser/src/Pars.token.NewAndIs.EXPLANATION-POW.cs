/*
 * Defines the token kinds for the parser as one class whose instances carry an integer tag naming
 * the kind. Tags 0 through 9 carry a string and are created by static New... factory methods that
 * build a fresh nested case object on every call. Tags 10 and upward carry no text: each is one
 * shared static instance, made once when the class is first initialised and handed out by a
 * property or kept as an internal field. The Is... properties decide the kind with a single
 * integer comparison on the tag. The class declares equality and ordering interfaces and marks its
 * cases with FSharp.Core union attributes, each case number matching its tag.
 */
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using System;
using System.Diagnostics;

namespace Pelvazo.Mdx.Parser
{
  public static partial class Pars
  {
    #pragma warning disable 1591

    public partial class token : global::System.IEquatable<token>, global::System.Collections.IStructuralEquatable, global::System.IComparable<token>, global::System.IComparable, global::System.Collections.IStructuralComparable
    {
      /// <summary>
      /// Because the constructor is internal, code outside the assembly can reach tokens only
      /// through the New... factories and the static case properties, so it cannot make up a tag of
      /// its own.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCode]
      internal token(int _tag)
      {
        // The tag is the only state set here, and every Is... property reads nothing else. A token
        // built with the wrong number would report the wrong kind even if its runtime type is
        // correct.
        this._tag = _tag;
      }
      /// <summary>
      /// Case 0 of the union. The number in CompilationMapping matches the value tested by
      /// IsEXPLANATION, and the two must change together if cases are renumbered.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 0)]
      public static token NewEXPLANATION(string item)
      {
        // Each call allocates a new object, so two EXPLANATION tokens made from the same text are
        // distinct objects. The string is passed on unchecked here, so null or empty text is not
        // rejected at this point.
        return new Pars.token.EXPLANATION( item);
      }
      /// <summary>
      /// Reads only _tag, so the answer depends on the number the token was built with, not on the
      /// runtime type that holds the text.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCode]
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsEXPLANATION {[global::System.Diagnostics.DebuggerNonUserCode] get {return (_tag == 0);}}
      /// <summary>
      /// Case 1 follows the same pattern as case 0: a string-carrying factory paired with an Is...
      /// test on the same number, here 1.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 1)]
      public static token NewSEPERATEDSTRING(string item)
      {
        // Returns a fresh object holding the raw text. No trimming or other normalisation happens
        // here, so callers receive exactly the string they supplied.
        return new Pars.token.SEPERATEDSTRING( item);
      }
      [global::System.Diagnostics.DebuggerNonUserCode]
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsSEPERATEDSTRING {[global::System.Diagnostics.DebuggerNonUserCode] get {return (_tag == 1);}}
      /// <summary>
      /// Case 2 keeps the number as text rather than as a numeric value. For example, "1.5" and
      /// "1.50" stay distinct strings, and any conversion falls to the code that consumes the
      /// token.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 2)]
      public static token NewNUMBER(string item)
      {
        return new Pars.token.NUMBER( item);
      }
      /// <summary>
      /// True only for tag 2. A token from NewNUMBER therefore tests false against IsSTRING and
      /// every other Is... property here.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCode]
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsNUMBER {[global::System.Diagnostics.DebuggerNonUserCode] get {return (_tag == 2);}}
      /// <summary>
      /// Case 3 is a plain string kind, kept apart from the bracketed (4), constant (5) and quote
      /// (6, 7) string kinds by tag alone, although all of them carry the same string payload.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 3)]
      public static token NewSTRING(string item)
      {
        return new Pars.token.STRING( item);
      }
      [global::System.Diagnostics.DebuggerNonUserCode]
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsSTRING {[global::System.Diagnostics.DebuggerNonUserCode] get {return (_tag == 3);}}
      /// <summary>
      /// Case 4 stores its text as given, whatever delimiters that text includes. Nothing in this
      /// factory removes or adds brackets.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 4)]
      public static token NewBRACKETEDSTRING(string item)
      {
        return new Pars.token.BRACKETEDSTRING( item);
      }
      [global::System.Diagnostics.DebuggerNonUserCode]
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsBRACKETEDSTRING {[global::System.Diagnostics.DebuggerNonUserCode] get {return (_tag == 4);}}
      /// <summary>
      /// Case 5 is another string-carrying kind. Its tag, 5, is what tells it apart from cases 3
      /// and 4, since the payload type is identical.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 5)]
      public static token NewSTRINGCONSTANT(string item)
      {
        return new Pars.token.STRINGCONSTANT( item);
      }
      [global::System.Diagnostics.DebuggerNonUserCode]
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsSTRINGCONSTANT {[global::System.Diagnostics.DebuggerNonUserCode] get {return (_tag == 5);}}
      /// <summary>
      /// The two quote cases, 6 and 7, still carry a string. Building one therefore needs the text,
      /// unlike the punctuation cases from tag 10 on, which are shared singletons.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 6)]
      public static token NewSINGLEQUOTE(string item)
      {
        return new Pars.token.SINGLEQUOTE( item);
      }
      [global::System.Diagnostics.DebuggerNonUserCode]
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsSINGLEQUOTE {[global::System.Diagnostics.DebuggerNonUserCode] get {return (_tag == 6);}}
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 7)]
      public static token NewDOUBLEQUOTE(string item)
      {
        return new Pars.token.DOUBLEQUOTE( item);
      }
      [global::System.Diagnostics.DebuggerNonUserCode]
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsDOUBLEQUOTE {[global::System.Diagnostics.DebuggerNonUserCode] get {return (_tag == 7);}}
      /// <summary>
      /// ASTERISK carries text, unlike the payload-free symbols below. Callers must use NewASTERISK
      /// with a string rather than a shared instance.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 8)]
      public static token NewASTERISK(string item)
      {
        return new Pars.token.ASTERISK( item);
      }
      [global::System.Diagnostics.DebuggerNonUserCode]
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsASTERISK {[global::System.Diagnostics.DebuggerNonUserCode] get {return (_tag == 8);}}
      /// <summary>
      /// Case 9 is the last kind with a payload. From tag 10 onward no case stores text, so those
      /// tokens can be shared instead of allocated.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 9)]
      public static token NewNONALPHA(string item)
      {
        return new Pars.token.NONALPHA( item);
      }
      [global::System.Diagnostics.DebuggerNonUserCode]
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsNONALPHA {[global::System.Diagnostics.DebuggerNonUserCode] get {return (_tag == 9);}}
      /// <summary>
      /// The single COMMA instance is built during static initialisation. Every read of COMMA
      /// returns this same object, so two COMMA tokens compare equal by reference as well.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_COMMA = (new token(10));
      [global::System.Diagnostics.DebuggerNonUserCode]
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static token COMMA
      {
        // The case number sits on the getter rather than on a factory, because a payload-free case
        // takes no arguments and is exposed as a value.
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 10)]
        get
        {
          // Returns the cached object with no allocation per call, so repeated use in a lexing
          // loop creates no garbage for this kind.
          return _unique_COMMA;
        }
      }
      /// <summary>
      /// IsCOMMA compares against 10, the same number passed to the shared instance above. Changing
      /// one without the other would make COMMA fail its own test.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCode]
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsCOMMA {[global::System.Diagnostics.DebuggerNonUserCode] get {return (_tag == 10);}}
      /// <summary>
      /// LBRACK takes tag 11 and RBRACK takes 12, directly after COMMA. Each is a shared instance
      /// with a property and an Is... test.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_LBRACK = (new token(11));
      [global::System.Diagnostics.DebuggerNonUserCode]
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static token LBRACK
      {
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 11)]
        get
        {
          // Same object on every call; no per-call allocation.
          return _unique_LBRACK;
        }
      }
      [global::System.Diagnostics.DebuggerNonUserCode]
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsLBRACK {[global::System.Diagnostics.DebuggerNonUserCode] get {return (_tag == 11);}}
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_RBRACK = (new token(12));
      [global::System.Diagnostics.DebuggerNonUserCode]
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static token RBRACK
      {
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 12)]
        get
        {
          return _unique_RBRACK;
        }
      }
      /// <summary>
      /// True only for tag 12, so an LBRACK token (tag 11) reads false here.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCode]
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsRBRACK {[global::System.Diagnostics.DebuggerNonUserCode] get {return (_tag == 12);}}
      /// <summary>
      /// LPAREN (13) and RPAREN (14) follow the bracket pair and keep the numbering consecutive,
      /// with no gaps from 10 to 19.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_LPAREN = (new token(13));
      [global::System.Diagnostics.DebuggerNonUserCode]
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static token LPAREN
      {
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 13)]
        get
        {
          return _unique_LPAREN;
        }
      }
      [global::System.Diagnostics.DebuggerNonUserCode]
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsLPAREN {[global::System.Diagnostics.DebuggerNonUserCode] get {return (_tag == 13);}}
      /// <summary>
      /// Built once, like the other payload-free cases, and shared by every caller that reads
      /// RPAREN.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_RPAREN = (new token(14));
      [global::System.Diagnostics.DebuggerNonUserCode]
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static token RPAREN
      {
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 14)]
        get
        {
          return _unique_RPAREN;
        }
      }
      [global::System.Diagnostics.DebuggerNonUserCode]
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsRPAREN {[global::System.Diagnostics.DebuggerNonUserCode] get {return (_tag == 14);}}
      /// <summary>
      /// SEPERATOR takes tag 15, and its spelling is used as it stands in the field, the property
      /// and the Is... test. Renaming one of them alone would break code that refers to the others.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_SEPERATOR = (new token(15));
      [global::System.Diagnostics.DebuggerNonUserCode]
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static token SEPERATOR
      {
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 15)]
        get
        {
          return _unique_SEPERATOR;
        }
      }
      [global::System.Diagnostics.DebuggerNonUserCode]
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsSEPERATOR {[global::System.Diagnostics.DebuggerNonUserCode] get {return (_tag == 15);}}
      /// <summary>
      /// AMPERSAND takes tag 16. Like the cases above it, it has no payload and is one shared
      /// object.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_AMPERSAND = (new token(16));
      [global::System.Diagnostics.DebuggerNonUserCode]
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static token AMPERSAND
      {
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 16)]
        get
        {
          return _unique_AMPERSAND;
        }
      }
      [global::System.Diagnostics.DebuggerNonUserCode]
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsAMPERSAND {[global::System.Diagnostics.DebuggerNonUserCode] get {return (_tag == 16);}}
      /// <summary>
      /// DIV takes tag 17. IsDIV below returns true only for that number.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_DIV = (new token(17));
      [global::System.Diagnostics.DebuggerNonUserCode]
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static token DIV
      {
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 17)]
        get
        {
          return _unique_DIV;
        }
      }
      [global::System.Diagnostics.DebuggerNonUserCode]
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsDIV {[global::System.Diagnostics.DebuggerNonUserCode] get {return (_tag == 17);}}
      /// <summary>
      /// POW takes tag 18, the last case here given all three of a field, a property and an Is...
      /// test.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_POW = (new token(18));
      [global::System.Diagnostics.DebuggerNonUserCode]
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static token POW
      {
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 18)]
        get
        {
          return _unique_POW;
        }
      }
      /// <summary>
      /// Compares against 18; for example, a DIV token (17) or an ADD token (19) reads false.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCode]
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsPOW {[global::System.Diagnostics.DebuggerNonUserCode] get {return (_tag == 18);}}
      /// <summary>
      /// ADD takes tag 19. Here it has a shared field and a public property but no Is... test, so
      /// code in this class can recognise it only by comparing the token or its tag directly.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_ADD = (new token(19));
      [global::System.Diagnostics.DebuggerNonUserCode]
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static token ADD
      {
        // Case number 19 matches the tag stored in _unique_ADD above.
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 19)]
        get
        {
          return _unique_ADD;
        }
      }
      /// <summary>
      /// From MINUS (20) through SEMICOLON (32) the cases appear only as internal shared fields.
      /// They are reachable inside the assembly, and their tags keep counting up by one.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_MINUS = (new token(20));
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_PERCENT = (new token(21));
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_TILDA = (new token(22));
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_RANGE = (new token(23));
      /// <summary>
      /// The comparison cases, NOTEQUAL (24) through LESSTHAN (29), each get their own tag. Telling
      /// them apart needs only the tag, not any text.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_NOTEQUAL = (new token(24));
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_GREATEROREQUAL = (new token(25));
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_EQUAL = (new token(26));
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_LESSEROREQUAL = (new token(27));
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_GREATERTHAN = (new token(28));
      /// <summary>
      /// LESSTHAN takes 29. XOR (30), NOT (31) and SEMICOLON (32) follow, ending the consecutive
      /// run that started at 10.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_LESSTHAN = (new token(29));
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_XOR = (new token(30));
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_NOT = (new token(31));
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_SEMICOLON = (new token(32));
      /// <summary>
      /// The numbering jumps from 32 to 260 here, so none of the tags shown uses 33 through 259.
      /// The word-like cases run consecutively from AND at 260 up to EOF at 286, so a test such as
      /// tag &gt;= 260 singles them out among the tags in this class.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_AND = (new token(260));
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_AS = (new token(261));
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_BY = (new token(262));
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_CALCULATION = (new token(263));
      /// <summary>
      /// CALCULATIONS (264) follows CALCULATION (263) as a separate kind. A token of one never
      /// matches the tag of the other.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_CALCULATIONS = (new token(264));
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_CALL = (new token(265));
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_CELL = (new token(266));
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_CLEAR = (new token(267));
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_COLUMN = (new token(268));
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_CREATE = (new token(269));
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_DROP = (new token(270));
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_EMPTY = (new token(271));
      /// <summary>
      /// FOR (272) and FROM (273) sit next to each other in the numbering, like every case in this
      /// run, with no gaps between 260 and 286.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_FOR = (new token(272));
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_FROM = (new token(273));
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_GLOBAL = (new token(274));
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_GROUP = (new token(275));
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_IS = (new token(276));
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_MEASURE = (new token(277));
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_NON = (new token(278));
      /// <summary>
      /// ON (279) and OR (280) are distinct shared instances, and only their tags tell them apart.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_ON = (new token(279));
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_OR = (new token(280));
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_SCOPE = (new token(281));
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_STORAGE = (new token(282));
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_WHERE = (new token(283));
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_WITH = (new token(284));
      /// <summary>
      /// UPDATE takes 285, the last word-like case before EOF.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_UPDATE = (new token(285));
      /// <summary>
      /// EOF takes 286, the highest tag in the class and one past UPDATE. It is a shared instance
      /// like the others, so every end-of-input token is the same object.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly token _unique_EOF = (new token(286));

    }
    #pragma warning restore 1591
  }
}
