/*
 * Builds and recognises the token cases numbered 139 through 179. Each case has a static factory
 * that wraps a string in the matching nested case type, and a boolean property that reports
 * whether an existing token carries that case's number. Each factory and its property are tied by
 * one integer: the factory's CompilationMapping attribute states the case number, the nested type
 * it constructs must yield that Tag, and the property compares Tag against the same constant. If
 * any of the three drifts, the property silently answers false for tokens of its own case. The
 * factories allocate a new object per call and the properties only read Tag, so no state is shared
 * and the calls can happen in any order.
 */
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using System;

namespace Pelvazo.Mdx.Parser
{
    public static partial class Pars
    {
        public partial class token : IEquatable<token>, global::System.Collections.IStructuralEquatable, global::System.IComparable<token>, global::System.IComparable, global::System.Collections.IStructuralComparable
        {
            /// <summary>
            /// The CompilationMapping attribute marks this method as the constructor for union case
            /// 139. F# reflection reads that number, so it must equal the constant IsDEFAULT_MEMBER
            /// compares Tag with.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 139)]
            public static token NewDEFAULT_MEMBER(string item)
            {
                // Allocates a fresh DEFAULT_MEMBER object holding item on every call, so two calls
                // with the same string give two distinct instances.
                return new token.DEFAULT_MEMBER(item);
            }
            /// <summary>
            /// DebuggerNonUserCode lets the debugger step over this accessor. DebuggerBrowsable
            /// Never hides the property from watch and locals windows, so a token's view is not
            /// flooded with one boolean per case.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsDEFAULT_MEMBER
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                get
                {
                    // True only for tokens built as case 139. A DEFAULTMEMBER token, whose name
                    // differs by one underscore, carries tag 140 and returns false here.
                    return this.Tag == 139;
                }
            }
            /// <summary>
            /// Case 140 is distinct from 139, so DEFAULT_MEMBER and DEFAULTMEMBER tokens never
            /// share a tag, whatever text they hold.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 140)]
            public static token NewDEFAULTMEMBER(string item)
            {
                // The item string becomes the payload of the new DEFAULTMEMBER instance; the case
                // is fixed by the nested type chosen here, not by the text passed in.
                return new token.DEFAULTMEMBER(item);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsDEFAULTMEMBER
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                get
                {
                    // Only Tag is read, so any item string given to NewDEFAULTMEMBER yields true
                    // here and false in every other Is property.
                    return this.Tag == 140;
                }
            }
            /// <summary>
            /// DESC is case 141; the attribute number, the DESC type and the check in IsDESC must
            /// stay equal.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 141)]
            public static token NewDESC(string item)
            {
                // Wraps item in a new DESC instance; nothing is cached between calls.
                return new token.DESC(item);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsDESC
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                get
                {
                    // Compares against 141 only; a DESCENDANTS or DESCRIPTION token (142, 143)
                    // fails this test even though its name begins with DESC.
                    return this.Tag == 141;
                }
            }
            /// <summary>
            /// DESCENDANTS takes case number 142, one above DESC, following the sequential
            /// numbering this file uses from 139 to 179.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 142)]
            public static token NewDESCENDANTS(string item)
            {
                return new token.DESCENDANTS(item);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsDESCENDANTS
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                get
                {
                    // Tag equality with 142 is the whole test, so the answer does not depend on
                    // the stored string.
                    return this.Tag == 142;
                }
            }
            /// <summary>
            /// DESCRIPTION is case 143; changing this attribute without changing the constant in
            /// IsDESCRIPTION would break reflection-based matching.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 143)]
            public static token NewDESCRIPTION(string item)
            {
                return new token.DESCRIPTION(item);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsDESCRIPTION
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                get
                {
                    // Example: NewDESCRIPTION("a").IsDESCRIPTION compares a Tag of 143 with 143
                    // and yields true, while IsDESC on the same token compares 143 with 141 and
                    // yields false.
                    return this.Tag == 143;
                }
            }
            /// <summary>
            /// DIMENSION is case 144 and DIMENSIONS is case 145; the singular and plural spellings
            /// are separate cases with separate tags.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 144)]
            public static token NewDIMENSION(string item)
            {
                return new token.DIMENSION(item);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsDIMENSION
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                get
                {
                    // Only tag 144 passes, so a DIMENSIONS token (145) is not reported as
                    // DIMENSION.
                    return this.Tag == 144;
                }
            }
            /// <summary>
            /// Case 145 pairs the NewDIMENSIONS factory with the IsDIMENSIONS check below.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 145)]
            public static token NewDIMENSIONS(string item)
            {
                return new token.DIMENSIONS(item);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsDIMENSIONS
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                get
                {
                    // Reads Tag and compares it with 145; no allocation or string comparison takes
                    // place.
                    return this.Tag == 145;
                }
            }
            /// <summary>
            /// DISTINCT is case 146, and DISTINCTCOUNT follows as 147.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 146)]
            public static token NewDISTINCT(string item)
            {
                return new token.DISTINCT(item);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsDISTINCT
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                get
                {
                    // A DISTINCTCOUNT token carries 147, not 146, so it is not caught by this test
                    // despite the shared prefix.
                    return this.Tag == 146;
                }
            }
            /// <summary>
            /// Case 147; the factory and IsDISTINCTCOUNT must both use this number.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 147)]
            public static token NewDISTINCTCOUNT(string item)
            {
                return new token.DISTINCTCOUNT(item);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsDISTINCTCOUNT
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                get
                {
                    // True exactly when Tag is 147.
                    return this.Tag == 147;
                }
            }
            /// <summary>
            /// DRILLDOWNLEVEL is case 148, the first of a run of drill-down cases numbered 148,
            /// 149, 151, 152, 153 and 154.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 148)]
            public static token NewDRILLDOWNLEVEL(string item)
            {
                return new token.DRILLDOWNLEVEL(item);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsDRILLDOWNLEVEL
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                get
                {
                    // Checks tag 148 only, so the BOTTOM and TOP variants (149 and 151) test false
                    // here.
                    return this.Tag == 148;
                }
            }
            /// <summary>
            /// DRILLDOWNLEVELBOTTOM is case 149.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 149)]
            public static token NewDRILLDOWNLEVELBOTTOM(string item)
            {
                return new token.DRILLDOWNLEVELBOTTOM(item);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsDRILLDOWNLEVELBOTTOM
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                get
                {
                    // Compares with 149; this is the only property in this code that returns true
                    // for this case.
                    return this.Tag == 149;
                }
            }
            /// <summary>
            /// DYNAMIC takes case 150, between DRILLDOWNLEVELBOTTOM (149) and DRILLDOWNLEVELTOP
            /// (151). The numbering follows the order of the cases here, not alphabetical order, so
            /// a tag cannot be inferred by sorting names.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 150)]
            public static token NewDYNAMIC(string item)
            {
                // Wraps item in a new DYNAMIC instance.
                return new token.DYNAMIC(item);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsDYNAMIC
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                get
                {
                    // True when Tag is 150.
                    return this.Tag == 150;
                }
            }
            /// <summary>
            /// DRILLDOWNLEVELTOP is case 151 even though it sorts alphabetically before DYNAMIC;
            /// keep this number in step with the 151 checked by IsDRILLDOWNLEVELTOP.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 151)]
            public static token NewDRILLDOWNLEVELTOP(string item)
            {
                return new token.DRILLDOWNLEVELTOP(item);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsDRILLDOWNLEVELTOP
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                get
                {
                    // Tag 151 is the only value accepted, so a DRILLDOWNLEVEL token (148) fails
                    // here.
                    return this.Tag == 151;
                }
            }
            /// <summary>
            /// DRILLDOWNMEMBER is case 152, followed by its BOTTOM and TOP variants at 153 and 154.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 152)]
            public static token NewDRILLDOWNMEMBER(string item)
            {
                return new token.DRILLDOWNMEMBER(item);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsDRILLDOWNMEMBER
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                get
                {
                    // Compares with 152; the BOTTOM and TOP member variants carry different tags
                    // and are rejected.
                    return this.Tag == 152;
                }
            }
            /// <summary>
            /// Case 153, paired with the check in IsDRILLDOWNMEMBERBOTTOM.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 153)]
            public static token NewDRILLDOWNMEMBERBOTTOM(string item)
            {
                return new token.DRILLDOWNMEMBERBOTTOM(item);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsDRILLDOWNMEMBERBOTTOM
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                get
                {
                    // True only for tag 153.
                    return this.Tag == 153;
                }
            }
            /// <summary>
            /// DRILLDOWNMEMBERTOP is case 154, the last of the drill-down cases.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 154)]
            public static token NewDRILLDOWNMEMBERTOP(string item)
            {
                return new token.DRILLDOWNMEMBERTOP(item);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsDRILLDOWNMEMBERTOP
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                get
                {
                    // Compares with 154; the payload is not read.
                    return this.Tag == 154;
                }
            }
            /// <summary>
            /// DRILLUPLEVEL is case 155 and DRILLUPMEMBER is case 156.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 155)]
            public static token NewDRILLUPLEVEL(string item)
            {
                return new token.DRILLUPLEVEL(item);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsDRILLUPLEVEL
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                get
                {
                    // True only when Tag equals 155.
                    return this.Tag == 155;
                }
            }
            /// <summary>
            /// Case 156; the factory, the DRILLUPMEMBER type and the property below must agree on
            /// it.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 156)]
            public static token NewDRILLUPMEMBER(string item)
            {
                return new token.DRILLUPMEMBER(item);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsDRILLUPMEMBER
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                get
                {
                    // Tag 156 is the only accepted value.
                    return this.Tag == 156;
                }
            }
            /// <summary>
            /// END is case 157.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 157)]
            public static token NewEND(string item)
            {
                // Wraps item in a new END instance on every call.
                return new token.END(item);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsEND
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                get
                {
                    // Compares Tag with 157; the check is a single integer comparison, so it can
                    // be repeated freely while scanning a token sequence.
                    return this.Tag == 157;
                }
            }
            /// <summary>
            /// EXCEPT is case 158.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 158)]
            public static token NewEXCEPT(string item)
            {
                return new token.EXCEPT(item);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsEXCEPT
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                get
                {
                    // True only for tag 158.
                    return this.Tag == 158;
                }
            }
            /// <summary>
            /// EXCLUDEEMPTY is case 159; its counterpart INCLUDEEMPTY is a separate case further on
            /// at 173.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 159)]
            public static token NewEXCLUDEEMPTY(string item)
            {
                return new token.EXCLUDEEMPTY(item);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsEXCLUDEEMPTY
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                get
                {
                    // An INCLUDEEMPTY token carries 173 and returns false here.
                    return this.Tag == 159;
                }
            }
            /// <summary>
            /// EXTRACT is case 160.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 160)]
            public static token NewEXTRACT(string item)
            {
                return new token.EXTRACT(item);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsEXTRACT
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                get
                {
                    // Compares with 160 only.
                    return this.Tag == 160;
                }
            }
            /// <summary>
            /// FALSE is case 161. Its payload is a string like every other case here, not a bool,
            /// so the case, not the item text, marks the token as FALSE.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 161)]
            public static token NewFALSE(string item)
            {
                return new token.FALSE(item);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFALSE
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                get
                {
                    // True when Tag is 161, whatever string the token holds.
                    return this.Tag == 161;
                }
            }
            /// <summary>
            /// FILTER is case 162.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 162)]
            public static token NewFILTER(string item)
            {
                return new token.FILTER(item);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFILTER
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                get
                {
                    // Tag 162 is the only accepted value.
                    return this.Tag == 162;
                }
            }
            /// <summary>
            /// FIRSTCHILD is case 163 and FIRSTSIBLING is case 164.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 163)]
            public static token NewFIRSTCHILD(string item)
            {
                return new token.FIRSTCHILD(item);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFIRSTCHILD
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                get
                {
                    // Compares with 163; a FIRSTSIBLING token (164) is rejected.
                    return this.Tag == 163;
                }
            }
            /// <summary>
            /// Case 164, paired with IsFIRSTSIBLING.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 164)]
            public static token NewFIRSTSIBLING(string item)
            {
                return new token.FIRSTSIBLING(item);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFIRSTSIBLING
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                get
                {
                    // True only for tag 164.
                    return this.Tag == 164;
                }
            }
            /// <summary>
            /// FREEZE is case 165.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 165)]
            public static token NewFREEZE(string item)
            {
                return new token.FREEZE(item);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsFREEZE
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                get
                {
                    // Compares Tag with 165.
                    return this.Tag == 165;
                }
            }
            /// <summary>
            /// GENERATE is case 166.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 166)]
            public static token NewGENERATE(string item)
            {
                return new token.GENERATE(item);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsGENERATE
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                get
                {
                    // True only when Tag is 166.
                    return this.Tag == 166;
                }
            }
            /// <summary>
            /// GROUPING is case 167.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 167)]
            public static token NewGROUPING(string item)
            {
                return new token.GROUPING(item);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsGROUPING
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                get
                {
                    // Tag 167 is the only accepted value.
                    return this.Tag == 167;
                }
            }
            /// <summary>
            /// HEAD is case 168.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 168)]
            public static token NewHEAD(string item)
            {
                return new token.HEAD(item);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsHEAD
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                get
                {
                    // Compares with 168; the payload string is not consulted.
                    return this.Tag == 168;
                }
            }
            /// <summary>
            /// HIDDEN is case 169.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 169)]
            public static token NewHIDDEN(string item)
            {
                return new token.HIDDEN(item);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsHIDDEN
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                get
                {
                    // True only for tag 169.
                    return this.Tag == 169;
                }
            }
            /// <summary>
            /// HIERARCHIZE is case 170 and HIERARCHY is case 171; the names share a stem but not a
            /// tag.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 170)]
            public static token NewHIERARCHIZE(string item)
            {
                return new token.HIERARCHIZE(item);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsHIERARCHIZE
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                get
                {
                    // A HIERARCHY token (171) fails this test against 170.
                    return this.Tag == 170;
                }
            }
            /// <summary>
            /// Case 171, paired with IsHIERARCHY.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 171)]
            public static token NewHIERARCHY(string item)
            {
                return new token.HIERARCHY(item);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsHIERARCHY
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                get
                {
                    // True only when Tag equals 171.
                    return this.Tag == 171;
                }
            }
            /// <summary>
            /// IIF is case 172.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 172)]
            public static token NewIIF(string item)
            {
                return new token.IIF(item);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsIIF
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                get
                {
                    // Compares Tag with 172.
                    return this.Tag == 172;
                }
            }
            /// <summary>
            /// INCLUDEEMPTY is case 173, the counterpart of EXCLUDEEMPTY at 159.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 173)]
            public static token NewINCLUDEEMPTY(string item)
            {
                return new token.INCLUDEEMPTY(item);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsINCLUDEEMPTY
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                get
                {
                    // True only for tag 173; an EXCLUDEEMPTY token returns false here.
                    return this.Tag == 173;
                }
            }
            /// <summary>
            /// INTERSECT is case 174.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 174)]
            public static token NewINTERSECT(string item)
            {
                return new token.INTERSECT(item);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsINTERSECT
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                get
                {
                    // Tag 174 is the only accepted value.
                    return this.Tag == 174;
                }
            }
            /// <summary>
            /// ISANCESTOR is case 175, the first of five IS-prefixed cases running through 179. Its
            /// property name doubles the prefix, giving IsISANCESTOR.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 175)]
            public static token NewISANCESTOR(string item)
            {
                return new token.ISANCESTOR(item);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsISANCESTOR
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                get
                {
                    // Compares with 175. The doubled prefix in the property name is just Is
                    // followed by the case name ISANCESTOR.
                    return this.Tag == 175;
                }
            }
            /// <summary>
            /// ISEMPTY is case 176.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 176)]
            public static token NewISEMPTY(string item)
            {
                return new token.ISEMPTY(item);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsISEMPTY
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                get
                {
                    // True only when Tag is 176.
                    return this.Tag == 176;
                }
            }
            /// <summary>
            /// ISGENERATION is case 177.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 177)]
            public static token NewISGENERATION(string item)
            {
                return new token.ISGENERATION(item);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsISGENERATION
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                get
                {
                    // Compares Tag with 177.
                    return this.Tag == 177;
                }
            }
            /// <summary>
            /// ISLEAF is case 178.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 178)]
            public static token NewISLEAF(string item)
            {
                return new token.ISLEAF(item);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsISLEAF
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                get
                {
                    // True only for tag 178.
                    return this.Tag == 178;
                }
            }
            /// <summary>
            /// ISSIBLING is case 179, closing an unbroken run of forty-one case numbers that began
            /// at 139.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 179)]
            public static token NewISSIBLING(string item)
            {
                // Wraps item in a new ISSIBLING instance.
                return new token.ISSIBLING(item);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public bool IsISSIBLING
            {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
                get
                {
                    // True only when Tag equals 179; like every check here it reads Tag alone and
                    // leaves the token unchanged.
                    return this.Tag == 179;
                }
            }
        }
    }
}
