/*
 * Builds and tests the keyword tokens of an MDX parser's token union. For each case carrying text,
 * a static New factory wraps the matched string in that case's nested token class and returns it
 * as the base Pars.token. An Is property tests the integer Tag against the case's fixed number.
 * The numbers run without gaps from 221 to 261, so at most one Is property here is true for any
 * token. AND and AS take no text and are read from stored shared instances instead of being built
 * on each call.
 */
namespace Pelvazo.Mdx.Parser
{
public static partial class Pars
{
    public partial class token
    {
        /// <summary>
        /// Tag 221 is the lowest number in this stretch. A token with any other Tag simply gives
        /// false; nothing is thrown.
        /// </summary>
        public bool IsRECURSIVE
        {
            get { return Tag == 221; }
        }

        /// <summary>
        /// The result is typed as the base Pars.token, so callers can hold every case through one
        /// type. The string is handed on as is, and this method does no null or empty check.
        /// </summary>
        public static Pars.token NewRELATIVE(string item)
        {
            return new Pars.token.RELATIVE(item);
        }

        /// <summary>
        /// From 221 up to 259 the numbers follow the alphabetical order of the case names, so
        /// RELATIVE is 222, ROLLUPCHILDREN 223 and ROOT 224.
        /// </summary>
        public bool IsRELATIVE
        {
            get { return Tag == 222; }
        }

        public static Pars.token NewROLLUPCHILDREN(string item)
        {
            return new Pars.token.ROLLUPCHILDREN(item);
        }

        public bool IsROLLUPCHILDREN
        {
            get { return Tag == 223; }
        }

        public static Pars.token NewROOT(string item)
        {
            return new Pars.token.ROOT(item);
        }

        public bool IsROOT
        {
            get { return Tag == 224; }
        }

        /// <summary>
        /// Like the other factories, this allocates a new object on every call.
        /// </summary>
        public static Pars.token NewROWS(string item)
        {
            return new Pars.token.ROWS(item);
        }

        /// <summary>
        /// The test compares numbers only. Two ROWS tokens with different text both give true.
        /// </summary>
        public bool IsROWS
        {
            get { return Tag == 225; }
        }

        public static Pars.token NewSECTIONS(string item)
        {
            return new Pars.token.SECTIONS(item);
        }

        public bool IsSECTIONS
        {
            get { return Tag == 226; }
        }

        public static Pars.token NewSESSION(string item)
        {
            return new Pars.token.SESSION(item);
        }

        public bool IsSESSION
        {
            get { return Tag == 227; }
        }

        /// <summary>
        /// Two calls with the same text return distinct objects. Comparing by reference therefore
        /// tells them apart, while IsSET treats them alike.
        /// </summary>
        public static Pars.token NewSET(string item)
        {
            return new Pars.token.SET(item);
        }

        public bool IsSET
        {
            get { return Tag == 228; }
        }

        public static Pars.token NewSETTOARRAY(string item)
        {
            return new Pars.token.SETTOARRAY(item);
        }

        /// <summary>
        /// SETTOARRAY sits at 229, between SET at 228 and SETTOSTR at 230.
        /// </summary>
        public bool IsSETTOARRAY
        {
            get { return Tag == 229; }
        }

        public static Pars.token NewSETTOSTR(string item)
        {
            return new Pars.token.SETTOSTR(item);
        }

        public bool IsSETTOSTR
        {
            get { return Tag == 230; }
        }

        /// <summary>
        /// The item text is kept by the STRIPCALCULATEDMEMBERS constructor. The factory itself adds
        /// nothing to it.
        /// </summary>
        public static Pars.token NewSTRIPCALCULATEDMEMBERS(string item)
        {
            return new Pars.token.STRIPCALCULATEDMEMBERS(item);
        }

        public bool IsSTRIPCALCULATEDMEMBERS
        {
            get { return Tag == 231; }
        }

        public static Pars.token NewSTRTOMEMBER(string item)
        {
            return new Pars.token.STRTOMEMBER(item);
        }

        public bool IsSTRTOMEMBER
        {
            get { return Tag == 232; }
        }

        public static Pars.token NewSTRTOSET(string item)
        {
            return new Pars.token.STRTOSET(item);
        }

        /// <summary>
        /// STRTOSET is 233, one above STRTOMEMBER at 232 and one below STRTOTUPLE at 234.
        /// </summary>
        public bool IsSTRTOSET
        {
            get { return Tag == 233; }
        }

        public static Pars.token NewSTRTOTUPLE(string item)
        {
            return new Pars.token.STRTOTUPLE(item);
        }

        public bool IsSTRTOTUPLE
        {
            get { return Tag == 234; }
        }

        public static Pars.token NewSTRTOVALUE(string item)
        {
            return new Pars.token.STRTOVALUE(item);
        }

        public bool IsSTRTOVALUE
        {
            get { return Tag == 235; }
        }

        public static Pars.token NewSUBSET(string item)
        {
            return new Pars.token.SUBSET(item);
        }

        /// <summary>
        /// A token whose Tag is 237 gives false here, because 236 belongs only to SUBSET.
        /// </summary>
        public bool IsSUBSET
        {
            get { return Tag == 236; }
        }

        public static Pars.token NewSUM(string item)
        {
            return new Pars.token.SUM(item);
        }

        /// <summary>
        /// For a token with Tag 237, IsSUM is true and IsSUBSET (236) and IsTAIL (238) are both
        /// false, since a single integer equals only one of these numbers.
        /// </summary>
        public bool IsSUM
        {
            get { return Tag == 237; }
        }

        public static Pars.token NewTAIL(string item)
        {
            return new Pars.token.TAIL(item);
        }

        public bool IsTAIL
        {
            get { return Tag == 238; }
        }

        public static Pars.token NewTHIS(string item)
        {
            return new Pars.token.THIS(item);
        }

        public bool IsTHIS
        {
            get { return Tag == 239; }
        }

        public static Pars.token NewTOGGLEDRILLSTATE(string item)
        {
            return new Pars.token.TOGGLEDRILLSTATE(item);
        }

        public bool IsTOGGLEDRILLSTATE
        {
            get { return Tag == 240; }
        }

        public static Pars.token NewTOPCOUNT(string item)
        {
            return new Pars.token.TOPCOUNT(item);
        }

        public bool IsTOPCOUNT
        {
            get { return Tag == 241; }
        }

        /// <summary>
        /// Each New factory in this file has a matching Is property. TOPPERCENT pairs with 242.
        /// </summary>
        public static Pars.token NewTOPPERCENT(string item)
        {
            return new Pars.token.TOPPERCENT(item);
        }

        public bool IsTOPPERCENT
        {
            get { return Tag == 242; }
        }

        public static Pars.token NewTOPSUM(string item)
        {
            return new Pars.token.TOPSUM(item);
        }

        public bool IsTOPSUM
        {
            get { return Tag == 243; }
        }

        /// <summary>
        /// TRUE is handled like every other case, as a text-carrying token with a fresh object per
        /// call.
        /// </summary>
        public static Pars.token NewTRUE(string item)
        {
            return new Pars.token.TRUE(item);
        }

        public bool IsTRUE
        {
            get { return Tag == 244; }
        }

        public static Pars.token NewTUPLETOSTR(string item)
        {
            return new Pars.token.TUPLETOSTR(item);
        }

        public bool IsTUPLETOSTR
        {
            get { return Tag == 245; }
        }

        public static Pars.token NewUNION(string item)
        {
            return new Pars.token.UNION(item);
        }

        /// <summary>
        /// UNION is 246 and UNIQUENAME is 247. Names that differ by a few letters still get
        /// separate numbers.
        /// </summary>
        public bool IsUNION
        {
            get { return Tag == 246; }
        }

        public static Pars.token NewUNIQUENAME(string item)
        {
            return new Pars.token.UNIQUENAME(item);
        }

        public bool IsUNIQUENAME
        {
            get { return Tag == 247; }
        }

        /// <summary>
        /// The underscore is part of the case name. USE_EQUAL_ALLOCATION at 248 sorts before
        /// USE_WEIGHTED_ALLOCATION at 249.
        /// </summary>
        public static Pars.token NewUSE_EQUAL_ALLOCATION(string item)
        {
            return new Pars.token.USE_EQUAL_ALLOCATION(item);
        }

        public bool IsUSE_EQUAL_ALLOCATION
        {
            get { return Tag == 248; }
        }

        public static Pars.token NewUSE_WEIGHTED_ALLOCATION(string item)
        {
            return new Pars.token.USE_WEIGHTED_ALLOCATION(item);
        }

        public bool IsUSE_WEIGHTED_ALLOCATION
        {
            get { return Tag == 249; }
        }

        public static Pars.token NewUSE_WEIGHTED_INCREMENT(string item)
        {
            return new Pars.token.USE_WEIGHTED_INCREMENT(item);
        }

        public bool IsUSE_WEIGHTED_INCREMENT
        {
            get { return Tag == 250; }
        }

        public static Pars.token NewUSERNAME(string item)
        {
            return new Pars.token.USERNAME(item);
        }

        public bool IsUSERNAME
        {
            get { return Tag == 251; }
        }

        /// <summary>
        /// USERNAME_BRACKETED is 252, directly after USERNAME at 251.
        /// </summary>
        public static Pars.token NewUSERNAME_BRACKETED(string item)
        {
            return new Pars.token.USERNAME_BRACKETED(item);
        }

        public bool IsUSERNAME_BRACKETED
        {
            get { return Tag == 252; }
        }

        public static Pars.token NewVALIDMEASURE(string item)
        {
            return new Pars.token.VALIDMEASURE(item);
        }

        public bool IsVALIDMEASURE
        {
            get { return Tag == 253; }
        }

        public static Pars.token NewVALUE(string item)
        {
            return new Pars.token.VALUE(item);
        }

        public bool IsVALUE
        {
            get { return Tag == 254; }
        }

        public static Pars.token NewVAR(string item)
        {
            return new Pars.token.VAR(item);
        }

        /// <summary>
        /// VAR is 255 and VARP is 256. The test is an exact equality, so a VARP token is not
        /// counted as VAR.
        /// </summary>
        public bool IsVAR
        {
            get { return Tag == 255; }
        }

        public static Pars.token NewVARP(string item)
        {
            return new Pars.token.VARP(item);
        }

        public bool IsVARP
        {
            get { return Tag == 256; }
        }

        public static Pars.token NewVISUALTOTALS(string item)
        {
            return new Pars.token.VISUALTOTALS(item);
        }

        public bool IsVISUALTOTALS
        {
            get { return Tag == 257; }
        }

        public static Pars.token NewWTD(string item)
        {
            return new Pars.token.WTD(item);
        }

        public bool IsWTD
        {
            get { return Tag == 258; }
        }

        public static Pars.token NewYTD(string item)
        {
            return new Pars.token.YTD(item);
        }

        /// <summary>
        /// YTD at 259 is the last text-carrying case in this file. The two numbers after it go to
        /// the shared instances.
        /// </summary>
        public bool IsYTD
        {
            get { return Tag == 259; }
        }

        /// <summary>
        /// This has no item parameter and returns the stored _unique_AND field. Reading it twice
        /// yields the same reference rather than a new token.
        /// </summary>
        public static Pars.token AND
        {
            get { return _unique_AND; }
        }

        /// <summary>
        /// AND's number 260 follows YTD even though the name breaks the alphabetical run. The test
        /// works the same way as for the text-carrying cases.
        /// </summary>
        public bool IsAND
        {
            get { return Tag == 260; }
        }

        /// <summary>
        /// Like AND, this is a get-only static property over a stored instance, _unique_AS. No
        /// factory exists for this case in this file.
        /// </summary>
        public static Pars.token AS
        {
            get { return _unique_AS; }
        }

        /// <summary>
        /// At 261, AS is the highest number in this file. A token from any factory above gives
        /// false here, since each of those tests a lower number.
        /// </summary>
        public bool IsAS
        {
            get { return Tag == 261; }
        }
    }
}
}
