/*
 * Gives a token-kind type a set of named cases and a test for each one. Each case is reached
 * through a static property that returns a value kept in a static field. Each test compares the
 * instance's Tag against one fixed integer. Tag only exposes the private _tag field, so the kind
 * of any tokenId is decided by that single integer. Callers either take a case from the static
 * properties or ask an existing value whether it is a given case.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace Pelvazo.Mdx.Parser {
  public static partial class Pars {
    public sealed partial class tokenId : IEquatable<tokenId>, IStructuralEquatable, IComparable<tokenId>, IComparable, IStructuralComparable {
      /// <summary>
      /// Every member here carries DebuggerNonUserCode, so the debugger steps over it, and
      /// DebuggerBrowsable Never, so it is hidden from watch and locals windows; neither attribute
      /// changes what the checks return. IsTOKEN_AND is true only when Tag is 260, the lowest
      /// number tested in this file.
      /// </summary>
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsTOKEN_AND => Tag == 260;
      /// <summary>
      /// Reads the _unique_TOKEN_AS field on every call instead of building a new object, so two
      /// reads give the same reference unless that field is reassigned.
      /// </summary>
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_AS => _unique_TOKEN_AS;
      /// <summary>
      /// Tag 261 marks the AS case; the tests in this file go up by one per case, so TOKEN_BY is
      /// 262, TOKEN_CALCULATION 263 and so on up to 289, with no gaps or repeats.
      /// </summary>
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsTOKEN_AS => Tag == 261;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_BY => _unique_TOKEN_BY;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsTOKEN_BY => Tag == 262;
      /// <summary>
      /// TOKEN_CALCULATION and TOKEN_CALCULATIONS, tags 263 and 264, are separate cases, so a check
      /// for one never matches the other.
      /// </summary>
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_CALCULATION => _unique_TOKEN_CALCULATION;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsTOKEN_CALCULATION => Tag == 263;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_CALCULATIONS => _unique_TOKEN_CALCULATIONS;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsTOKEN_CALCULATIONS => Tag == 264;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_CALL => _unique_TOKEN_CALL;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsTOKEN_CALL => Tag == 265;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_CELL => _unique_TOKEN_CELL;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsTOKEN_CELL => Tag == 266;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_CLEAR => _unique_TOKEN_CLEAR;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsTOKEN_CLEAR => Tag == 267;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_COLUMN => _unique_TOKEN_COLUMN;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsTOKEN_COLUMN => Tag == 268;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_CREATE => _unique_TOKEN_CREATE;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsTOKEN_CREATE => Tag == 269;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_DROP => _unique_TOKEN_DROP;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsTOKEN_DROP => Tag == 270;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_EMPTY => _unique_TOKEN_EMPTY;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsTOKEN_EMPTY => Tag == 271;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_FOR => _unique_TOKEN_FOR;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsTOKEN_FOR => Tag == 272;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_FROM => _unique_TOKEN_FROM;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsTOKEN_FROM => Tag == 273;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_GLOBAL => _unique_TOKEN_GLOBAL;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsTOKEN_GLOBAL => Tag == 274;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_GROUP => _unique_TOKEN_GROUP;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsTOKEN_GROUP => Tag == 275;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_IS => _unique_TOKEN_IS;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsTOKEN_IS => Tag == 276;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_MEASURE => _unique_TOKEN_MEASURE;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsTOKEN_MEASURE => Tag == 277;
      /// <summary>
      /// TOKEN_NON has its own tag, 278, and is tested on its own; nothing here ties it to
      /// TOKEN_EMPTY at 271.
      /// </summary>
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_NON => _unique_TOKEN_NON;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsTOKEN_NON => Tag == 278;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_ON => _unique_TOKEN_ON;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsTOKEN_ON => Tag == 279;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_OR => _unique_TOKEN_OR;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsTOKEN_OR => Tag == 280;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_SCOPE => _unique_TOKEN_SCOPE;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsTOKEN_SCOPE => Tag == 281;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_STORAGE => _unique_TOKEN_STORAGE;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsTOKEN_STORAGE => Tag == 282;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_WHERE => _unique_TOKEN_WHERE;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsTOKEN_WHERE => Tag == 283;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_WITH => _unique_TOKEN_WITH;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsTOKEN_WITH => Tag == 284;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_UPDATE => _unique_TOKEN_UPDATE;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsTOKEN_UPDATE => Tag == 285;
      /// <summary>
      /// TOKEN_EOF, tag 286, is a different case from TOKEN_end_of_input, tag 288. Code that tests
      /// only IsTOKEN_EOF gets false for an end_of_input value, and the reverse also holds.
      /// </summary>
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_EOF => _unique_TOKEN_EOF;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsTOKEN_EOF => Tag == 286;
      /// <summary>
      /// TOKEN_DIGIT, tag 287, sits between the two end cases, so reordering cases here would shift
      /// tags that other checks compare against.
      /// </summary>
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_DIGIT => _unique_TOKEN_DIGIT;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsTOKEN_DIGIT => Tag == 287;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_end_of_input => _unique_TOKEN_end_of_input;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsTOKEN_end_of_input => Tag == 288;
      /// <summary>
      /// TOKEN_error, tag 289, is the highest number tested here. A value whose Tag falls outside
      /// 260 to 289 makes every test in this file return false.
      /// </summary>
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public static tokenId TOKEN_error => _unique_TOKEN_error;
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsTOKEN_error => Tag == 289;

      /// <summary>
      /// Reads _tag directly, and every Is property above goes through this getter, so changing
      /// what it returns changes which case each value reports. For example, a value whose _tag is
      /// 279 answers true only to IsTOKEN_ON and false to the other tests shown.
      /// </summary>
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public int Tag => _tag;
    }
  }
}
