/*
 * Builds and tests the token union cases numbered 98 through 138, which carry MDX keywords and
 * related words. Each case has a static New method and an Is property. The New method wraps one
 * string in the matching nested case object and returns it typed as the base token. The Is
 * property reports whether a token's Tag equals that case's number. The number in each
 * CompilationMapping attribute from Microsoft.FSharp.Core matches the number its Is property
 * tests, so any renumbering must change both together.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace Pelvazo.Mdx.Parser
{
    public static partial class Pars
    {
        public partial class token : IEquatable<Pars.token>, IStructuralEquatable, IComparable<Pars.token>, IComparable, IStructuralComparable
        {
            /// <summary>
            /// Factory for tag 98. The result is typed as token, so callers hold it through the
            /// union type and branch with IsUPDATEABLE or Tag rather than type checks. The item is
            /// forwarded unchanged, with no test here for null or empty text.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 98)]
            public static token NewUPDATEABLE(string item)
            {
                // Each New method in this part builds a fresh object with new, so two calls with
                // the same text give two separate instances. Nothing is cached or shared between
                // them.
                return new token.UPDATEABLE(item);
            }

            /// <summary>
            /// Never keeps this flag out of the debugger's variable windows, so expanding a token
            /// does not list the 41 Is flags of this part beside its real data. The flag can still
            /// be evaluated by name in a watch.
            /// </summary>
            [DebuggerNonUserCode]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool IsUPDATEABLE
            {
                // Marking the getter as non-user code lets a debugger using Just My Code step over
                // it. Stepping through parser logic that tests token kinds then does not stop
                // inside this one-line getter.
                [DebuggerNonUserCode]
                get
                {
                    // The test reads only Tag and never the carried string. A token from
                    // NewUPDATEABLE is true here whatever its text, while a token with Tag 99 is
                    // false here and true for IsURL.
                    return this.Tag == 98;
                }
            }

            /// <summary>
            /// Tag 99. Like every case in this part, URL carries exactly one string. The case
            /// number, not the text, sets it apart from UPDATEABLE at 98 and USE_EQUAL_INCREMENT at
            /// 100.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 99)]
            public static token NewURL(string item)
            {
                return new token.URL(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool IsURL
            {
                [DebuggerNonUserCode]
                get
                {
                    // A token with Tag 99 gives true here and false for each of the other 40 Is
                    // properties in this part, because no two of them compare against the same
                    // number.
                    return this.Tag == 99;
                }
            }

            /// <summary>
            /// Tag 100. The name joins words with underscores where its neighbours are single
            /// words, but its number still follows in plain sequence, one above URL.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 100)]
            public static token NewUSE_EQUAL_INCREMENT(string item)
            {
                return new token.USE_EQUAL_INCREMENT(item);
            }

            /// <summary>
            /// DebuggerBrowsableAttribute is the same attribute as DebuggerBrowsable above, because
            /// C# lets the Attribute suffix be dropped. Both spellings hide the property the same
            /// way.
            /// </summary>
            [DebuggerNonUserCode]
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public bool IsUSE_EQUAL_INCREMENT
            {
                [DebuggerNonUserCode]
                get
                {
                    return this.Tag == 100;
                }
            }

            /// <summary>
            /// Tag 101. Passing the same text to NewVBA and NewWHEN gives tokens that differ only
            /// by case, 101 against 102, so equal strings do not make equal kinds.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 101)]
            public static token NewVBA(string item)
            {
                return new token.VBA(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public bool IsVBA
            {
                [DebuggerNonUserCode]
                get
                {
                    return this.Tag == 101;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 102)]
            public static token NewWHEN(string item)
            {
                return new token.WHEN(item);
            }

            /// <summary>
            /// The Is properties need no particular order of calls and change no state. A caller
            /// can test IsWHEN, then IsWITH_DESCENDANTS, and get the same answers in either order.
            /// </summary>
            [DebuggerNonUserCode]
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public bool IsWHEN
            {
                [DebuggerNonUserCode]
                get
                {
                    // The check is one read of Tag and one integer compare, with no allocation or
                    // string work, so repeated kind tests on the same token cost little.
                    return this.Tag == 102;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 103)]
            public static token NewWITH_DESCENDANTS(string item)
            {
                return new token.WITH_DESCENDANTS(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public bool IsWITH_DESCENDANTS
            {
                [DebuggerNonUserCode]
                get
                {
                    return this.Tag == 103;
                }
            }

            /// <summary>
            /// SCOPE_ISOLATION takes tag 104 and ABSOLUTE takes 105, so tag order in this part is
            /// not alphabetical. A case's number cannot be worked out from where its name falls in
            /// the alphabet.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 104)]
            public static token NewSCOPE_ISOLATION(string item)
            {
                return new token.SCOPE_ISOLATION(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public bool IsSCOPE_ISOLATION
            {
                [DebuggerNonUserCode]
                get
                {
                    // The result depends on Tag alone. A SCOPE_ISOLATION token built with empty
                    // text still reads true here, because 104 equals 104.
                    return this.Tag == 104;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 105)]
            public static token NewABSOLUTE(string item)
            {
                return new token.ABSOLUTE(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public bool IsABSOLUTE
            {
                [DebuggerNonUserCode]
                get
                {
                    return this.Tag == 105;
                }
            }

            /// <summary>
            /// Tag 106 continues the sequence directly after ABSOLUTE. From here to the end of this
            /// part, the names and the numbers rise together.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 106)]
            public static token NewADDCALCULATEDMEMBERS(string item)
            {
                return new token.ADDCALCULATEDMEMBERS(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public bool IsADDCALCULATEDMEMBERS
            {
                [DebuggerNonUserCode]
                get
                {
                    // Worked case: NewADDCALCULATEDMEMBERS("AddCalculatedMembers") gives a token
                    // that is true here, because 106 equals 106. It is false for IsAGGREGATE,
                    // because 106 is not 107.
                    return this.Tag == 106;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 107)]
            public static token NewAGGREGATE(string item)
            {
                return new token.AGGREGATE(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public bool IsAGGREGATE
            {
                [DebuggerNonUserCode]
                get
                {
                    return this.Tag == 107;
                }
            }

            /// <summary>
            /// ALL at 108 and ALLMEMBERS at 109 share a leading word but are separate cases with
            /// separate numbers.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 108)]
            public static token NewALL(string item)
            {
                return new token.ALL(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public bool IsALL
            {
                [DebuggerNonUserCode]
                get
                {
                    // A token from NewALLMEMBERS reads false here, since 109 differs from 108. No
                    // prefix or text matching takes place, so a shared start of a name never makes
                    // two cases match.
                    return this.Tag == 108;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 109)]
            public static token NewALLMEMBERS(string item)
            {
                return new token.ALLMEMBERS(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public bool IsALLMEMBERS
            {
                [DebuggerNonUserCode]
                get
                {
                    return this.Tag == 109;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 110)]
            public static token NewANCESTOR(string item)
            {
                return new token.ANCESTOR(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public bool IsANCESTOR
            {
                [DebuggerNonUserCode]
                get
                {
                    return this.Tag == 110;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 111)]
            public static token NewANCESTORS(string item)
            {
                return new token.ANCESTORS(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public bool IsANCESTORS
            {
                [DebuggerNonUserCode]
                get
                {
                    return this.Tag == 111;
                }
            }

            /// <summary>
            /// ASC is tag 112 and BASC is tag 115. Their near names give no link between the cases,
            /// and neither Is property accepts the other's number.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 112)]
            public static token NewASC(string item)
            {
                return new token.ASC(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public bool IsASC
            {
                [DebuggerNonUserCode]
                get
                {
                    // Equality against 112 only. An ASC token whose string is "BASC" still reads
                    // true here and false for IsBASC.
                    return this.Tag == 112;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 113)]
            public static token NewASCENDANTS(string item)
            {
                return new token.ASCENDANTS(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public bool IsASCENDANTS
            {
                [DebuggerNonUserCode]
                get
                {
                    return this.Tag == 113;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 114)]
            public static token NewAXIS(string item)
            {
                return new token.AXIS(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public bool IsAXIS
            {
                [DebuggerNonUserCode]
                get
                {
                    return this.Tag == 114;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 115)]
            public static token NewBASC(string item)
            {
                return new token.BASC(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public bool IsBASC
            {
                [DebuggerNonUserCode]
                get
                {
                    return this.Tag == 115;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 116)]
            public static token NewBDESC(string item)
            {
                return new token.BDESC(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public bool IsBDESC
            {
                [DebuggerNonUserCode]
                get
                {
                    return this.Tag == 116;
                }
            }

            /// <summary>
            /// BOTTOMCOUNT, BOTTOMPERCENT and BOTTOMSUM take the consecutive tags 117, 118 and 119.
            /// Each Is property still checks its single value, and nothing in this part groups the
            /// three.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 117)]
            public static token NewBOTTOMCOUNT(string item)
            {
                return new token.BOTTOMCOUNT(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public bool IsBOTTOMCOUNT
            {
                [DebuggerNonUserCode]
                get
                {
                    return this.Tag == 117;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 118)]
            public static token NewBOTTOMPERCENT(string item)
            {
                return new token.BOTTOMPERCENT(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public bool IsBOTTOMPERCENT
            {
                [DebuggerNonUserCode]
                get
                {
                    return this.Tag == 118;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 119)]
            public static token NewBOTTOMSUM(string item)
            {
                return new token.BOTTOMSUM(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public bool IsBOTTOMSUM
            {
                [DebuggerNonUserCode]
                get
                {
                    // A BOTTOMSUM token, Tag 119, is false for IsBOTTOMCOUNT at 117 and
                    // IsBOTTOMPERCENT at 118, and true only here.
                    return this.Tag == 119;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 120)]
            public static token NewCALCULATE(string item)
            {
                return new token.CALCULATE(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public bool IsCALCULATE
            {
                [DebuggerNonUserCode]
                get
                {
                    return this.Tag == 120;
                }
            }

            /// <summary>
            /// The CALCULATE family runs through tags 120, 121 and 122. CALCULATIONCURRENTPASS at
            /// 121 sits between CALCULATE at 120 and CALCULATIONPASSVALUE at 122.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 121)]
            public static token NewCALCULATIONCURRENTPASS(string item)
            {
                return new token.CALCULATIONCURRENTPASS(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public bool IsCALCULATIONCURRENTPASS
            {
                [DebuggerNonUserCode]
                get
                {
                    return this.Tag == 121;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 122)]
            public static token NewCALCULATIONPASSVALUE(string item)
            {
                return new token.CALCULATIONPASSVALUE(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public bool IsCALCULATIONPASSVALUE
            {
                [DebuggerNonUserCode]
                get
                {
                    // The tag test ignores the text in item. Two CALCULATIONPASSVALUE tokens with
                    // different strings both read true here.
                    return this.Tag == 122;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 123)]
            public static token NewCHAPTERS(string item)
            {
                return new token.CHAPTERS(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public bool IsCHAPTERS
            {
                [DebuggerNonUserCode]
                get
                {
                    return this.Tag == 123;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 124)]
            public static token NewCHILDREN(string item)
            {
                return new token.CHILDREN(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public bool IsCHILDREN
            {
                [DebuggerNonUserCode]
                get
                {
                    return this.Tag == 124;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 125)]
            public static token NewCLOSINGPERIOD(string item)
            {
                return new token.CLOSINGPERIOD(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public bool IsCLOSINGPERIOD
            {
                [DebuggerNonUserCode]
                get
                {
                    return this.Tag == 125;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 126)]
            public static token NewCOALESCEEMPTY(string item)
            {
                return new token.COALESCEEMPTY(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public bool IsCOALESCEEMPTY
            {
                [DebuggerNonUserCode]
                get
                {
                    return this.Tag == 126;
                }
            }

            /// <summary>
            /// Tag 127. Like the other factories, NewCOLUMNS does not check the item against the
            /// case name, so the caller decides what text a COLUMNS token holds.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 127)]
            public static token NewCOLUMNS(string item)
            {
                return new token.COLUMNS(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public bool IsCOLUMNS
            {
                [DebuggerNonUserCode]
                get
                {
                    return this.Tag == 127;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 128)]
            public static token NewCORRELATION(string item)
            {
                return new token.CORRELATION(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public bool IsCORRELATION
            {
                [DebuggerNonUserCode]
                get
                {
                    return this.Tag == 128;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 129)]
            public static token NewCOUNT(string item)
            {
                return new token.COUNT(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public bool IsCOUNT
            {
                [DebuggerNonUserCode]
                get
                {
                    return this.Tag == 129;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 130)]
            public static token NewCOUSIN(string item)
            {
                return new token.COUSIN(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public bool IsCOUSIN
            {
                [DebuggerNonUserCode]
                get
                {
                    return this.Tag == 130;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 131)]
            public static token NewCOVARIANCE(string item)
            {
                return new token.COVARIANCE(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public bool IsCOVARIANCE
            {
                [DebuggerNonUserCode]
                get
                {
                    return this.Tag == 131;
                }
            }

            /// <summary>
            /// COVARIANCE at 131 and COVARIANCEN at 132 differ by one trailing letter in their
            /// names, and by one in their numbers.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 132)]
            public static token NewCOVARIANCEN(string item)
            {
                return new token.COVARIANCEN(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public bool IsCOVARIANCEN
            {
                [DebuggerNonUserCode]
                get
                {
                    // A COVARIANCE token, Tag 131, reads false here even though its name is a
                    // prefix of this case's name.
                    return this.Tag == 132;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 133)]
            public static token NewCROSSJOIN(string item)
            {
                return new token.CROSSJOIN(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public bool IsCROSSJOIN
            {
                [DebuggerNonUserCode]
                get
                {
                    return this.Tag == 133;
                }
            }

            /// <summary>
            /// Tags 134 to 138 cover five neighbouring cases: CUBE, CURRENT, CURRENTCUBE,
            /// CURRENTCUBEMEMBER and CURRENTMEMBER. Each is told apart only by its number.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 134)]
            public static token NewCUBE(string item)
            {
                return new token.CUBE(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public bool IsCUBE
            {
                [DebuggerNonUserCode]
                get
                {
                    return this.Tag == 134;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 135)]
            public static token NewCURRENT(string item)
            {
                return new token.CURRENT(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public bool IsCURRENT
            {
                [DebuggerNonUserCode]
                get
                {
                    return this.Tag == 135;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 136)]
            public static token NewCURRENTCUBE(string item)
            {
                return new token.CURRENTCUBE(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public bool IsCURRENTCUBE
            {
                [DebuggerNonUserCode]
                get
                {
                    // A CURRENTCUBE token, Tag 136, is true here and false for both IsCUBE at 134
                    // and IsCURRENT at 135, whose names it contains.
                    return this.Tag == 136;
                }
            }

            [CompilationMapping(SourceConstructFlags.UnionCase, 137)]
            public static token NewCURRENTCUBEMEMBER(string item)
            {
                return new token.CURRENTCUBEMEMBER(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public bool IsCURRENTCUBEMEMBER
            {
                [DebuggerNonUserCode]
                get
                {
                    return this.Tag == 137;
                }
            }

            /// <summary>
            /// Tag 138 is the highest number this part assigns or tests. It matches the
            /// IsCURRENTMEMBER comparison below.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 138)]
            public static token NewCURRENTMEMBER(string item)
            {
                return new token.CURRENTMEMBER(item);
            }

            [DebuggerNonUserCode]
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public bool IsCURRENTMEMBER
            {
                [DebuggerNonUserCode]
                get
                {
                    // Worked case: NewCURRENTMEMBER("CurrentMember") reads true here and false for
                    // IsCURRENT (135), IsCURRENTCUBE (136) and IsCURRENTCUBEMEMBER (137). Any Tag
                    // above 138 or below 98 makes every Is property in this part false.
                    return this.Tag == 138;
                }
            }
        }
    }
}
