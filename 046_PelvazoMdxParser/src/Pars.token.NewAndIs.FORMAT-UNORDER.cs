namespace Pelvazo.Mdx.Parser
{
    using System;
    using System.Collections;
    using System.Diagnostics;
    using Microsoft.FSharp.Core;


    public static partial class Pars
    {

        public partial class token :
          IEquatable<Pars.token>,
          IStructuralEquatable,
          System.IComparable,
          IComparable<Pars.token>,
          IStructuralComparable
        {
            /// <summary>Returns true if this is a FORMAT token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsFORMAT
            {
                // Marked as non-user code, so a debugger steps over this getter. With the
                // browsable attribute above, the property also stays out of watch windows, so
                // inspect Tag itself when tracing which case a token holds.
                [DebuggerNonUserCode]
                get
                {
                    // The number 56 is this case's position in the token union, and the checks
                    // here compare against it directly. Each IsX check uses the same index that
                    // its New factory carries in its CompilationMapping attribute, so changing one
                    // number without the other makes the check report the wrong kind.
                    return Tag == 56;
                }
            }



            /// <summary>Creates a new instance of the <c>token</c> union case</summary>
            ///<category>Union Constructors</category>
            [CompilationMapping(SourceConstructFlags.UnionCase, 57)]
            public static Pars.token NewFORMATTED_VALUE(string item)
            {
                // Wraps the text in the FORMATTED_VALUE case. The factory passes the string on as
                // given, with no check of its own, so an empty string still yields a
                // FORMATTED_VALUE token.
                return new Pars.token.FORMATTED_VALUE(item);
            }
            /// <summary>Returns true if this is a FORMATTED_VALUE token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsFORMATTED_VALUE
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 57 must equal the index 57 on NewFORMATTED_VALUE. That pairing is the
                    // only link between a token built here and this check.
                    return Tag == 57;
                }
            }



            /// <summary>Creates a new instance of the <c>token</c> union case</summary>
            ///<category>Union Constructors</category>
            [CompilationMapping(SourceConstructFlags.UnionCase, 58)]
            public static Pars.token NewFUNCTION(string item)
            {
                // The text passes through unchanged into the FUNCTION case. The kind comes from
                // which factory is called, not from the content of the string.
                return new Pars.token.FUNCTION(item);
            }
            /// <summary>Returns true if this is a FUNCTION token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsFUNCTION
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 58 pairs with NewFUNCTION. Because a token holds a single tag, at most
                    // one IsX check in this set is true for it.
                    return Tag == 58;
                }
            }



            /// <summary>Creates a new instance of the <c>token</c> union case</summary>
            ///<category>Union Constructors</category>
            [CompilationMapping(SourceConstructFlags.UnionCase, 59)]
            public static Pars.token NewHTML(string item)
            {
                // The HTML case takes the text as given, and this factory does no check on it.
                return new Pars.token.HTML(item);
            }
            /// <summary>Returns true if this is a HTML token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsHTML
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 59 pairs with the index on NewHTML.
                    return Tag == 59;
                }
            }



            /// <summary>Creates a new instance of the <c>token</c> union case</summary>
            ///<category>Union Constructors</category>
            [CompilationMapping(SourceConstructFlags.UnionCase, 60)]
            public static Pars.token NewIF(string item)
            {
                return new Pars.token.IF(item);
            }
            /// <summary>Returns true if this is a IF token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsIF
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 60 pairs with NewIF. IF and THEN are separate kinds here, so a THEN
                    // token (91) is false for this check.
                    return Tag == 60;
                }
            }



            /// <summary>Creates a new instance of the <c>token</c> union case</summary>
            ///<category>Union Constructors</category>
            [CompilationMapping(SourceConstructFlags.UnionCase, 61)]
            public static Pars.token NewINTERACTIVE(string item)
            {
                // Wraps the text in the INTERACTIVE case.
                return new Pars.token.INTERACTIVE(item);
            }
            /// <summary>Returns true if this is a INTERACTIVE token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsINTERACTIVE
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 61 pairs with NewINTERACTIVE.
                    return Tag == 61;
                }
            }



            /// <summary>Creates a new instance of the <c>token</c> union case</summary>
            ///<category>Union Constructors</category>
            [CompilationMapping(SourceConstructFlags.UnionCase, 62)]
            public static Pars.token NewKPI(string item)
            {
                // Builds the plain KPI case. Each KPI-prefixed kind has its own factory below.
                return new Pars.token.KPI(item);
            }
            /// <summary>Returns true if this is a KPI token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsKPI
            {
                [DebuggerNonUserCode]
                get
                {
                    // True only for tag 62. Tokens built by NewKPIGOAL, NewKPISTATUS and the other
                    // KPI-prefixed factories carry 63 to 68, so this check is false for them
                    // despite the shared prefix.
                    return Tag == 62;
                }
            }



            /// <summary>Creates a new instance of the <c>token</c> union case</summary>
            ///<category>Union Constructors</category>
            [CompilationMapping(SourceConstructFlags.UnionCase, 63)]
            public static Pars.token NewKPICURRENTTIMEMEMBER(string item)
            {
                // Wraps the text in the KPICURRENTTIMEMEMBER case.
                return new Pars.token.KPICURRENTTIMEMEMBER(item);
            }
            /// <summary>Returns true if this is a KPICURRENTTIMEMEMBER token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsKPICURRENTTIMEMEMBER
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 63 pairs with NewKPICURRENTTIMEMEMBER. It is false for a plain KPI
                    // token, which carries 62.
                    return Tag == 63;
                }
            }



            /// <summary>Creates a new instance of the <c>token</c> union case</summary>
            ///<category>Union Constructors</category>
            [CompilationMapping(SourceConstructFlags.UnionCase, 64)]
            public static Pars.token NewKPIGOAL(string item)
            {
                return new Pars.token.KPIGOAL(item);
            }
            /// <summary>Returns true if this is a KPIGOAL token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsKPIGOAL
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 64 pairs with NewKPIGOAL.
                    return Tag == 64;
                }
            }



            /// <summary>Creates a new instance of the <c>token</c> union case</summary>
            ///<category>Union Constructors</category>
            [CompilationMapping(SourceConstructFlags.UnionCase, 65)]
            public static Pars.token NewKPISTATUS(string item)
            {
                return new Pars.token.KPISTATUS(item);
            }
            /// <summary>Returns true if this is a KPISTATUS token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsKPISTATUS
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 65 pairs with NewKPISTATUS.
                    return Tag == 65;
                }
            }



            /// <summary>Creates a new instance of the <c>token</c> union case</summary>
            ///<category>Union Constructors</category>
            [CompilationMapping(SourceConstructFlags.UnionCase, 66)]
            public static Pars.token NewKPITREND(string item)
            {
                return new Pars.token.KPITREND(item);
            }
            /// <summary>Returns true if this is a KPITREND token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsKPITREND
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 66 pairs with NewKPITREND.
                    return Tag == 66;
                }
            }



            /// <summary>Creates a new instance of the <c>token</c> union case</summary>
            ///<category>Union Constructors</category>
            [CompilationMapping(SourceConstructFlags.UnionCase, 67)]
            public static Pars.token NewKPIWEIGHT(string item)
            {
                return new Pars.token.KPIWEIGHT(item);
            }
            /// <summary>Returns true if this is a KPIWEIGHT token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsKPIWEIGHT
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 67 pairs with NewKPIWEIGHT.
                    return Tag == 67;
                }
            }



            /// <summary>Creates a new instance of the <c>token</c> union case</summary>
            ///<category>Union Constructors</category>
            [CompilationMapping(SourceConstructFlags.UnionCase, 68)]
            public static Pars.token NewKPIVALUE(string item)
            {
                return new Pars.token.KPIVALUE(item);
            }
            /// <summary>Returns true if this is a KPIVALUE token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsKPIVALUE
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 68 pairs with NewKPIVALUE. It follows KPIWEIGHT's 67 in declaration
                    // order, not in name order.
                    return Tag == 68;
                }
            }



            /// <summary>Creates a new instance of the <c>token</c> union case</summary>
            ///<category>Union Constructors</category>
            [CompilationMapping(SourceConstructFlags.UnionCase, 69)]
            public static Pars.token NewLANGUAGE(string item)
            {
                return new Pars.token.LANGUAGE(item);
            }
            /// <summary>Returns true if this is a LANGUAGE token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsLANGUAGE
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 69 pairs with NewLANGUAGE.
                    return Tag == 69;
                }
            }



            /// <summary>Creates a new instance of the <c>token</c> union case</summary>
            ///<category>Union Constructors</category>
            [CompilationMapping(SourceConstructFlags.UnionCase, 70)]
            public static Pars.token NewMAXROWS(string item)
            {
                return new Pars.token.MAXROWS(item);
            }
            /// <summary>Returns true if this is a MAXROWS token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsMAXROWS
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 70 pairs with NewMAXROWS.
                    return Tag == 70;
                }
            }



            /// <summary>Creates a new instance of the <c>token</c> union case</summary>
            ///<category>Union Constructors</category>
            [CompilationMapping(SourceConstructFlags.UnionCase, 71)]
            public static Pars.token NewMEASUREGROUPMEASURES(string item)
            {
                return new Pars.token.MEASUREGROUPMEASURES(item);
            }
            /// <summary>Returns true if this is a MEASUREGROUPMEASURES token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsMEASUREGROUPMEASURES
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 71 pairs with NewMEASUREGROUPMEASURES.
                    return Tag == 71;
                }
            }



            /// <summary>Creates a new instance of the <c>token</c> union case</summary>
            ///<category>Union Constructors</category>
            [CompilationMapping(SourceConstructFlags.UnionCase, 72)]
            public static Pars.token NewMEMBERVALUE(string item)
            {
                return new Pars.token.MEMBERVALUE(item);
            }
            /// <summary>Returns true if this is a MEMBERVALUE token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsMEMBERVALUE
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 72 pairs with NewMEMBERVALUE.
                    return Tag == 72;
                }
            }



            /// <summary>Creates a new instance of the <c>token</c> union case</summary>
            ///<category>Union Constructors</category>
            [CompilationMapping(SourceConstructFlags.UnionCase, 73)]
            public static Pars.token NewMOVE(string item)
            {
                return new Pars.token.MOVE(item);
            }
            /// <summary>Returns true if this is a MOVE token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsMOVE
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 73 pairs with NewMOVE.
                    return Tag == 73;
                }
            }



            /// <summary>Creates a new instance of the <c>token</c> union case</summary>
            ///<category>Union Constructors</category>
            [CompilationMapping(SourceConstructFlags.UnionCase, 74)]
            public static Pars.token NewON_OPEN(string item)
            {
                return new Pars.token.ON_OPEN(item);
            }
            /// <summary>Returns true if this is a ON_OPEN token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsON_OPEN
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 74 pairs with NewON_OPEN. It comes before NONEMPTY's 75, so the numbers
                    // follow declaration order, not alphabetical order.
                    return Tag == 74;
                }
            }



            /// <summary>Creates a new instance of the <c>token</c> union case</summary>
            ///<category>Union Constructors</category>
            [CompilationMapping(SourceConstructFlags.UnionCase, 75)]
            public static Pars.token NewNONEMPTY(string item)
            {
                return new Pars.token.NONEMPTY(item);
            }
            /// <summary>Returns true if this is a NONEMPTY token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsNONEMPTY
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 75 pairs with NewNONEMPTY.
                    return Tag == 75;
                }
            }



            /// <summary>Creates a new instance of the <c>token</c> union case</summary>
            ///<category>Union Constructors</category>
            [CompilationMapping(SourceConstructFlags.UnionCase, 76)]
            public static Pars.token NewORDER(string item)
            {
                return new Pars.token.ORDER(item);
            }
            /// <summary>Returns true if this is a ORDER token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsORDER
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 76 is ORDER only. UNORDER tokens carry 97 and ORDINAL tokens carry 77,
                    // so neither passes this check.
                    return Tag == 76;
                }
            }



            /// <summary>Creates a new instance of the <c>token</c> union case</summary>
            ///<category>Union Constructors</category>
            [CompilationMapping(SourceConstructFlags.UnionCase, 77)]
            public static Pars.token NewORDINAL(string item)
            {
                return new Pars.token.ORDINAL(item);
            }
            /// <summary>Returns true if this is a ORDINAL token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsORDINAL
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 77 pairs with NewORDINAL and sits directly after ORDER's 76.
                    return Tag == 77;
                }
            }



            /// <summary>Creates a new instance of the <c>token</c> union case</summary>
            ///<category>Union Constructors</category>
            [CompilationMapping(SourceConstructFlags.UnionCase, 78)]
            public static Pars.token NewPROPERTY(string item)
            {
                return new Pars.token.PROPERTY(item);
            }
            /// <summary>Returns true if this is a PROPERTY token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsPROPERTY
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 78 pairs with NewPROPERTY. A PROPRIETARY token carries 79 and is false
                    // here.
                    return Tag == 78;
                }
            }



            /// <summary>Creates a new instance of the <c>token</c> union case</summary>
            ///<category>Union Constructors</category>
            [CompilationMapping(SourceConstructFlags.UnionCase, 79)]
            public static Pars.token NewPROPRIETARY(string item)
            {
                return new Pars.token.PROPRIETARY(item);
            }
            /// <summary>Returns true if this is a PROPRIETARY token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsPROPRIETARY
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 79 pairs with NewPROPRIETARY.
                    return Tag == 79;
                }
            }



            /// <summary>Creates a new instance of the <c>token</c> union case</summary>
            ///<category>Union Constructors</category>
            [CompilationMapping(SourceConstructFlags.UnionCase, 80)]
            public static Pars.token NewREFRESH(string item)
            {
                return new Pars.token.REFRESH(item);
            }
            /// <summary>Returns true if this is a REFRESH token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsREFRESH
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 80 pairs with NewREFRESH.
                    return Tag == 80;
                }
            }



            /// <summary>Creates a new instance of the <c>token</c> union case</summary>
            ///<category>Union Constructors</category>
            [CompilationMapping(SourceConstructFlags.UnionCase, 81)]
            public static Pars.token NewRETURN(string item)
            {
                return new Pars.token.RETURN(item);
            }
            /// <summary>Returns true if this is a RETURN token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsRETURN
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 81 pairs with NewRETURN.
                    return Tag == 81;
                }
            }



            /// <summary>Creates a new instance of the <c>token</c> union case</summary>
            ///<category>Union Constructors</category>
            [CompilationMapping(SourceConstructFlags.UnionCase, 82)]
            public static Pars.token NewROLLUP(string item)
            {
                return new Pars.token.ROLLUP(item);
            }
            /// <summary>Returns true if this is a ROLLUP token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsROLLUP
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 82 pairs with NewROLLUP.
                    return Tag == 82;
                }
            }



            /// <summary>Creates a new instance of the <c>token</c> union case</summary>
            ///<category>Union Constructors</category>
            [CompilationMapping(SourceConstructFlags.UnionCase, 83)]
            public static Pars.token NewROWSET(string item)
            {
                return new Pars.token.ROWSET(item);
            }
            /// <summary>Returns true if this is a ROWSET token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsROWSET
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 83 pairs with NewROWSET.
                    return Tag == 83;
                }
            }



            /// <summary>Creates a new instance of the <c>token</c> union case</summary>
            ///<category>Union Constructors</category>
            [CompilationMapping(SourceConstructFlags.UnionCase, 84)]
            public static Pars.token NewSELECT(string item)
            {
                // Wraps the text in the SELECT case. Passing the same string to another factory
                // gives a token of a different kind, with a different tag.
                return new Pars.token.SELECT(item);
            }
            /// <summary>Returns true if this is a SELECT token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsSELECT
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 84 pairs with NewSELECT.
                    return Tag == 84;
                }
            }



            /// <summary>Creates a new instance of the <c>token</c> union case</summary>
            ///<category>Union Constructors</category>
            [CompilationMapping(SourceConstructFlags.UnionCase, 85)]
            public static Pars.token NewSIBLINGS(string item)
            {
                return new Pars.token.SIBLINGS(item);
            }
            /// <summary>Returns true if this is a SIBLINGS token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsSIBLINGS
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 85 pairs with NewSIBLINGS.
                    return Tag == 85;
                }
            }



            /// <summary>Creates a new instance of the <c>token</c> union case</summary>
            ///<category>Union Constructors</category>
            [CompilationMapping(SourceConstructFlags.UnionCase, 86)]
            public static Pars.token NewSKIPPED_LEVELS(string item)
            {
                return new Pars.token.SKIPPED_LEVELS(item);
            }
            /// <summary>Returns true if this is a SKIPPED_LEVELS token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsSKIPPED_LEVELS
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 86 pairs with NewSKIPPED_LEVELS.
                    return Tag == 86;
                }
            }



            /// <summary>Creates a new instance of the <c>token</c> union case</summary>
            ///<category>Union Constructors</category>
            [CompilationMapping(SourceConstructFlags.UnionCase, 87)]
            public static Pars.token NewSTATEMENT(string item)
            {
                return new Pars.token.STATEMENT(item);
            }
            /// <summary>Returns true if this is a STATEMENT token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsSTATEMENT
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 87 pairs with NewSTATEMENT.
                    return Tag == 87;
                }
            }



            /// <summary>Creates a new instance of the <c>token</c> union case</summary>
            ///<category>Union Constructors</category>
            [CompilationMapping(SourceConstructFlags.UnionCase, 88)]
            public static Pars.token NewSTDEV(string item)
            {
                return new Pars.token.STDEV(item);
            }
            /// <summary>Returns true if this is a STDEV token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsSTDEV
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 88 belongs to STDEV only. A STDEVP token carries 89, so this check and
                    // IsSTDEVP never both hold for the same token.
                    return Tag == 88;
                }
            }



            /// <summary>Creates a new instance of the <c>token</c> union case</summary>
            ///<category>Union Constructors</category>
            [CompilationMapping(SourceConstructFlags.UnionCase, 89)]
            public static Pars.token NewSTDEVP(string item)
            {
                return new Pars.token.STDEVP(item);
            }
            /// <summary>Returns true if this is a STDEVP token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsSTDEVP
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 89 pairs with NewSTDEVP. It is one above STDEV, so a slip of one in
                    // either number swaps the two kinds without any error.
                    return Tag == 89;
                }
            }



            /// <summary>Creates a new instance of the <c>token</c> union case</summary>
            ///<category>Union Constructors</category>
            [CompilationMapping(SourceConstructFlags.UnionCase, 90)]
            public static Pars.token NewSUBCUBE(string item)
            {
                return new Pars.token.SUBCUBE(item);
            }
            /// <summary>Returns true if this is a SUBCUBE token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsSUBCUBE
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 90 pairs with NewSUBCUBE.
                    return Tag == 90;
                }
            }



            /// <summary>Creates a new instance of the <c>token</c> union case</summary>
            ///<category>Union Constructors</category>
            [CompilationMapping(SourceConstructFlags.UnionCase, 91)]
            public static Pars.token NewTHEN(string item)
            {
                return new Pars.token.THEN(item);
            }
            /// <summary>Returns true if this is a THEN token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsTHEN
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 91 pairs with NewTHEN. It is distinct from IF's 60.
                    return Tag == 91;
                }
            }



            /// <summary>Creates a new instance of the <c>token</c> union case</summary>
            ///<category>Union Constructors</category>
            [CompilationMapping(SourceConstructFlags.UnionCase, 92)]
            public static Pars.token NewTYPE(string item)
            {
                return new Pars.token.TYPE(item);
            }
            /// <summary>Returns true if this is a TYPE token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsTYPE
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 92 is TYPE only. A TYPED token, built by NewTYPED, carries 93 and is
                    // false here.
                    return Tag == 92;
                }
            }



            /// <summary>Creates a new instance of the <c>token</c> union case</summary>
            ///<category>Union Constructors</category>
            [CompilationMapping(SourceConstructFlags.UnionCase, 93)]
            public static Pars.token NewTYPED(string item)
            {
                return new Pars.token.TYPED(item);
            }
            /// <summary>Returns true if this is a TYPED token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsTYPED
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 93 pairs with the index on NewTYPED and is distinct from TYPE's 92.
                    return Tag == 93;
                }
            }



            /// <summary>Creates a new instance of the <c>token</c> union case</summary>
            ///<category>Union Constructors</category>
            [CompilationMapping(SourceConstructFlags.UnionCase, 94)]
            public static Pars.token NewUNARYOPERATOR(string item)
            {
                return new Pars.token.UNARYOPERATOR(item);
            }
            /// <summary>Returns true if this is a UNARYOPERATOR token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsUNARYOPERATOR
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 94 pairs with NewUNARYOPERATOR.
                    return Tag == 94;
                }
            }



            /// <summary>Creates a new instance of the <c>token</c> union case</summary>
            ///<category>Union Constructors</category>
            [CompilationMapping(SourceConstructFlags.UnionCase, 95)]
            public static Pars.token NewUNDER(string item)
            {
                return new Pars.token.UNDER(item);
            }
            /// <summary>Returns true if this is a UNDER token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsUNDER
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 95 pairs with NewUNDER. UNORDER is a separate kind (97) and is false
                    // here.
                    return Tag == 95;
                }
            }



            /// <summary>Creates a new instance of the <c>token</c> union case</summary>
            ///<category>Union Constructors</category>
            [CompilationMapping(SourceConstructFlags.UnionCase, 96)]
            public static Pars.token NewUNKNOWNMEMBER(string item)
            {
                return new Pars.token.UNKNOWNMEMBER(item);
            }
            /// <summary>Returns true if this is a UNKNOWNMEMBER token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsUNKNOWNMEMBER
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 96 pairs with NewUNKNOWNMEMBER.
                    return Tag == 96;
                }
            }



            /// <summary>Creates a new instance of the <c>token</c> union case</summary>
            ///<category>Union Constructors</category>
            [CompilationMapping(SourceConstructFlags.UnionCase, 97)]
            public static Pars.token NewUNORDER(string item)
            {
                // Builds the UNORDER case. It is distinct from ORDER, and each has its own factory
                // and tag.
                return new Pars.token.UNORDER(item);
            }
            /// <summary>Returns true if this is a UNORDER token</summary>
            ///<category>Active Patterns</category>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            [DebuggerNonUserCode]
            public bool IsUNORDER
            {
                [DebuggerNonUserCode]
                get
                {
                    // Tag 97 is the highest index among these checks. The cases from 56 to 97 run
                    // one apart with no gaps, each number used once.
                    return Tag == 97;
                }
            }
        }
    }
}
