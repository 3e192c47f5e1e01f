/*
 * Defines part of the nested token type in Pars, which has the shape of an F# discriminated union
 * with one integer Tag per case. Cases 20 through 32 carry no data: each has a static accessor
 * returning a value already stored in a _unique_ field, plus an IsX test. Cases 33 onward carry
 * one string: each has a NewX factory that builds an instance of the matching nested class, plus
 * an IsX test. The case number in each CompilationMapping attribute and the number each IsX
 * compares with Tag agree pair by pair, so both must change together.
 */
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace Pelvazo.Mdx.Parser
{
    public static partial class Pars
    {
        public partial class token
        {
            /// <summary>
            /// Never-browsable keeps this test out of debugger variable windows, and
            /// DebuggerNonUserCode lets the debugger step over it, so inspecting a token shows its
            /// case data rather than dozens of flags.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsADD
            {
                [DebuggerNonUserCode]
                get
                {
                    // True only for the case numbered 19; no accessor or factory for that case
                    // appears here, so this test is paired with it only by number.
                    return this.Tag == 19;
                }
            }

            /// <summary>
            /// Nullary case 20: reading this property builds no object and returns whatever
            /// _unique_MINUS holds.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public static token MINUS
            {
                // Marks the getter as union case 20 for F# tooling and reflection that read
                // CompilationMapping; this number must stay equal to the one IsMINUS tests.
                [CompilationMapping(SourceConstructFlags.UnionCase, 20)]
                get { return token._unique_MINUS; }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsMINUS
            {
                [DebuggerNonUserCode]
                get
                {
                    // Example: a token read through MINUS reports true here only if its Tag is 20;
                    // a PERCENT token (21) fails this test.
                    return this.Tag == 20;
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public static token PERCENT
            {
                // Case 21; the attribute number and the Tag comparison in IsPERCENT below agree,
                // which lets code choose a case either by property or by numeric Tag.
                [CompilationMapping(SourceConstructFlags.UnionCase, 21)]
                get { return token._unique_PERCENT; }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsPERCENT
            {
                [DebuggerNonUserCode]
                get
                {
                    // A single integer comparison, so the test costs the same for every case and
                    // needs no type check.
                    return this.Tag == 21;
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public static token TILDA
            {
                // Case 22; as with every nullary accessor here, callers get the stored
                // _unique_TILDA value instead of constructing a token.
                [CompilationMapping(SourceConstructFlags.UnionCase, 22)]
                get { return token._unique_TILDA; }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsTILDA
            {
                [DebuggerNonUserCode]
                get
                {
                    // True only for tag 22; its neighbours, 21 (PERCENT) and 23 (RANGE), both
                    // yield false.
                    return this.Tag == 22;
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public static token RANGE
            {
                // Case 23; the stored _unique_RANGE value is handed back unchanged on every read.
                [CompilationMapping(SourceConstructFlags.UnionCase, 23)]
                get { return token._unique_RANGE; }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsRANGE
            {
                [DebuggerNonUserCode]
                get
                {
                    // Exact match on 23; renumbering RANGE without changing this literal would
                    // make IsRANGE answer for a different case.
                    return this.Tag == 23;
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public static token NOTEQUAL
            {
                // Case 24; numbers continue in steps of one from the previous accessor, so a case
                // slotted in here would push every later number along.
                [CompilationMapping(SourceConstructFlags.UnionCase, 24)]
                get { return token._unique_NOTEQUAL; }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsNOTEQUAL
            {
                [DebuggerNonUserCode]
                get
                {
                    // Example: a NOTEQUAL token with Tag 24 returns true; GREATEROREQUAL, at 25,
                    // returns false.
                    return this.Tag == 24;
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public static token GREATEROREQUAL
            {
                // Case 25, returned from the _unique_GREATEROREQUAL field without allocation.
                [CompilationMapping(SourceConstructFlags.UnionCase, 25)]
                get { return token._unique_GREATEROREQUAL; }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsGREATEROREQUAL
            {
                [DebuggerNonUserCode]
                get
                {
                    // Compares only the Tag; which comparison operator the case stands for plays
                    // no part in the test.
                    return this.Tag == 25;
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public static token EQUAL
            {
                // Case 26; EQUAL is a nullary case, so it carries no text, unlike the
                // string-carrying cases from 33 on.
                [CompilationMapping(SourceConstructFlags.UnionCase, 26)]
                get { return token._unique_EQUAL; }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsEQUAL
            {
                [DebuggerNonUserCode]
                get
                {
                    // True only when Tag is 26.
                    return this.Tag == 26;
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public static token LESSEROREQUAL
            {
                // Case 27, read from _unique_LESSEROREQUAL.
                [CompilationMapping(SourceConstructFlags.UnionCase, 27)]
                get { return token._unique_LESSEROREQUAL; }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsLESSEROREQUAL
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 27 only; GREATERTHAN (28) and LESSTHAN (29) each have their own test.
                    return this.Tag == 27;
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public static token GREATERTHAN
            {
                // Case 28; the attribute and the literal in IsGREATERTHAN must stay in step.
                [CompilationMapping(SourceConstructFlags.UnionCase, 28)]
                get { return token._unique_GREATERTHAN; }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsGREATERTHAN
            {
                [DebuggerNonUserCode]
                get
                {
                    // Example: a GREATERTHAN token yields Tag 28 and passes; a LESSTHAN token
                    // yields 29 and fails.
                    return this.Tag == 28;
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public static token LESSTHAN
            {
                // Case 29, returned from the stored field like the other nullary cases.
                [CompilationMapping(SourceConstructFlags.UnionCase, 29)]
                get { return token._unique_LESSTHAN; }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsLESSTHAN
            {
                [DebuggerNonUserCode]
                get
                {
                    // True only for tag 29.
                    return this.Tag == 29;
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public static token XOR
            {
                // Case 30; XOR carries no text, so a reused stored value is enough to stand for
                // every XOR token.
                [CompilationMapping(SourceConstructFlags.UnionCase, 30)]
                get { return token._unique_XOR; }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsXOR
            {
                [DebuggerNonUserCode]
                get
                {
                    // Exact comparison with 30.
                    return this.Tag == 30;
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public static token NOT
            {
                // Case 31, held in _unique_NOT.
                [CompilationMapping(SourceConstructFlags.UnionCase, 31)]
                get { return token._unique_NOT; }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsNOT
            {
                [DebuggerNonUserCode]
                get
                {
                    // True only for tag 31; NOT and XOR differ only in this number.
                    return this.Tag == 31;
                }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public static token SEMICOLON
            {
                // Case 32, the last nullary case in this part; from 33 on, cases carry a string
                // and use factories instead of accessors.
                [CompilationMapping(SourceConstructFlags.UnionCase, 32)]
                get { return token._unique_SEMICOLON; }
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsSEMICOLON
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 32 only.
                    return this.Tag == 32;
                }
            }

            /// <summary>
            /// First string-carrying case, 33: each call builds a new ACTION holding item; item
            /// gets no null or content check here and goes to the constructor as given.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 33)]
            public static token NewACTION(string item)
            {
                // Declared as token but returns the nested ACTION class, so callers keep only the
                // base type and tell cases apart through Tag or the Is tests.
                return new ACTION(item);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsACTION
            {
                [DebuggerNonUserCode]
                get
                {
                    // True only for tag 33, whatever string the token holds; two ACTION tokens
                    // with different text both pass.
                    return this.Tag == 33;
                }
            }

            /// <summary>
            /// Case 34; a fresh ALTER object is made on every call, unlike the nullary accessors
            /// above, which reuse a stored value.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 34)]
            public static token NewALTER(string item)
            {
                return new ALTER(item);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsALTER
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 34 only.
                    return this.Tag == 34;
                }
            }

            /// <summary>
            /// Case 35; item is passed straight to the APPLICATION constructor.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 35)]
            public static token NewAPPLICATION(string item)
            {
                return new APPLICATION(item);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsAPPLICATION
            {
                [DebuggerNonUserCode]
                get
                {
                    // Example: NewAPPLICATION with any text gives a token for which this is true
                    // if its Tag is 35, and IsALTER (34) is false.
                    return this.Tag == 35;
                }
            }

            /// <summary>
            /// Case 36; the factory only wraps item and does no check on its text.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 36)]
            public static token NewAVG(string item)
            {
                return new AVG(item);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsAVG
            {
                [DebuggerNonUserCode]
                get
                {
                    // True only for tag 36.
                    return this.Tag == 36;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 37)]
            public static token NewBATCH(string item)
            {
                // Case 37; the attribute on the factory, not the property, carries the case number
                // for string-carrying cases.
                return new BATCH(item);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsBATCH
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 37 only.
                    return this.Tag == 37;
                }
            }

            /// <summary>
            /// Case 38, returning a new CALCULATED built from item.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 38)]
            public static token NewCALCULATED(string item)
            {
                return new CALCULATED(item);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsCALCULATED
            {
                [DebuggerNonUserCode]
                get
                {
                    // Exact match on 38.
                    return this.Tag == 38;
                }
            }

            /// <summary>
            /// Case 39, returning a new CASE with item.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 39)]
            public static token NewCASE(string item)
            {
                return new CASE(item);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsCASE
            {
                [DebuggerNonUserCode]
                get
                {
                    // Example: a CASE token reports 39 and passes; ELSE (50) and ENDIF (51) each
                    // have their own test and fail here.
                    return this.Tag == 39;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 40)]
            public static token NewCELLS(string item)
            {
                // Case 40; the factory adds nothing beyond building CELLS around item.
                return new CELLS(item);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsCELLS
            {
                [DebuggerNonUserCode]
                get
                {
                    // True only for tag 40.
                    return this.Tag == 40;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 41)]
            public static token NewCOMMANDLINE(string item)
            {
                // Case 41.
                return new COMMANDLINE(item);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsCOMMANDLINE
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 41 only.
                    return this.Tag == 41;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 42)]
            public static token NewCOMMON_GRAIN_MEMBERS(string item)
            {
                // Case 42; the underscores in the name carry over to both the factory and the
                // nested class.
                return new COMMON_GRAIN_MEMBERS(item);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsCOMMON_GRAIN_MEMBERS
            {
                [DebuggerNonUserCode]
                get
                {
                    // Exact match on 42.
                    return this.Tag == 42;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 43)]
            public static token NewCONSTRAINED(string item)
            {
                // Case 43, a new CONSTRAINED per call.
                return new CONSTRAINED(item);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsCONSTRAINED
            {
                [DebuggerNonUserCode]
                get
                {
                    // True only for tag 43.
                    return this.Tag == 43;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 44)]
            public static token NewCURRENTORDINAL(string item)
            {
                // Case 44.
                return new CURRENTORDINAL(item);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsCURRENTORDINAL
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 44 only.
                    return this.Tag == 44;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 45)]
            public static token NewCUSTOM(string item)
            {
                // Case 45, a new CUSTOM per call.
                return new CUSTOM(item);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsCUSTOM
            {
                [DebuggerNonUserCode]
                get
                {
                    // True only for tag 45.
                    return this.Tag == 45;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 46)]
            public static token NewDATAMEMBER(string item)
            {
                // Case 46.
                return new DATAMEMBER(item);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsDATAMEMBER
            {
                [DebuggerNonUserCode]
                get
                {
                    // Exact match on 46.
                    return this.Tag == 46;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 47)]
            public static token NewDATASET(string item)
            {
                // Case 47.
                return new DATASET(item);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsDATASET
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 47 only; DATAMEMBER (46) and DATASET (47) differ by one, so a wrong
                    // literal here would fail quietly.
                    return this.Tag == 47;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 48)]
            public static token NewDIMENSIONS_COUNT(string item)
            {
                // Case 48.
                return new DIMENSIONS_COUNT(item);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsDIMENSIONS_COUNT
            {
                [DebuggerNonUserCode]
                get
                {
                    // True only for tag 48.
                    return this.Tag == 48;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 49)]
            public static token NewDRILLTHROUGH(string item)
            {
                // Case 49.
                return new DRILLTHROUGH(item);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsDRILLTHROUGH
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 49 only.
                    return this.Tag == 49;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 50)]
            public static token NewELSE(string item)
            {
                // Case 50; ELSE carries a string like the other factory cases, even though nullary
                // cases such as NOT do not.
                return new ELSE(item);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsELSE
            {
                [DebuggerNonUserCode]
                get
                {
                    // Exact match on 50.
                    return this.Tag == 50;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 51)]
            public static token NewENDIF(string item)
            {
                // Case 51.
                return new ENDIF(item);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsENDIF
            {
                [DebuggerNonUserCode]
                get
                {
                    // True only for tag 51.
                    return this.Tag == 51;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 52)]
            public static token NewENDSCOPE(string item)
            {
                // Case 52.
                return new ENDSCOPE(item);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsENDSCOPE
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 52 only.
                    return this.Tag == 52;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 53)]
            public static token NewEXCEL(string item)
            {
                // Case 53.
                return new EXCEL(item);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsEXCEL
            {
                [DebuggerNonUserCode]
                get
                {
                    // True only for tag 53.
                    return this.Tag == 53;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 54)]
            public static token NewEXISTING(string item)
            {
                // Case 54; EXISTING and EXISTS, cases 54 and 55, differ only in their number.
                return new EXISTING(item);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsEXISTING
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 54 only, so an EXISTS token (55) returns false here.
                    return this.Tag == 54;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 55)]
            public static token NewEXISTS(string item)
            {
                // Case 55, a new EXISTS wrapping item.
                return new EXISTS(item);
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsEXISTS
            {
                [DebuggerNonUserCode]
                get
                {
                    // Exact match on 55.
                    return this.Tag == 55;
                }
            }

            /// <summary>
            /// Case 56; like every factory above, it allocates a new FORMAT per call and hands item
            /// on unchecked.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 56)]
            public static token NewFORMAT(string item)
            {
                return new FORMAT(item);
            }
        }
    }
}
