/*
 * Gives each keyword token kind of the parser's tokenId type a static accessor and a matching
 * test. Each static property returns a stored _unique_ field instead of building a new object.
 * Each Is property checks only the numeric Tag, so it answers the same for any tokenId carrying
 * that number. The 29 keywords here use the consecutive tags 58 through 86, one per keyword in the
 * order listed, so at most one of these tests is true for any single instance.
 */
namespace Pelvazo.Mdx.Parser
{
    public static partial class Pars
    {
        public sealed partial class tokenId
        {
            /// <summary>
            /// Reads the shared _unique_TOKEN_FUNCTION field on every call; nothing is created or
            /// checked here, so the result is whatever that field currently holds.
            /// </summary>
            public static tokenId TOKEN_FUNCTION => _unique_TOKEN_FUNCTION;
            /// <summary>
            /// Compares the Tag number, not the reference, so the result does not depend on the
            /// instance being the one returned by TOKEN_FUNCTION.
            /// </summary>
            public bool IsTOKEN_FUNCTION => Tag == 58;

            public static tokenId TOKEN_HTML => _unique_TOKEN_HTML;
            public bool IsTOKEN_HTML => Tag == 59;

            public static tokenId TOKEN_IF => _unique_TOKEN_IF;
            public bool IsTOKEN_IF => Tag == 60;

            public static tokenId TOKEN_INTERACTIVE => _unique_TOKEN_INTERACTIVE;
            public bool IsTOKEN_INTERACTIVE => Tag == 61;

            public static tokenId TOKEN_KPI => _unique_TOKEN_KPI;
            public bool IsTOKEN_KPI => Tag == 62;

            /// <summary>
            /// Tags rise by one per entry: TOKEN_KPI is 62, so TOKEN_KPICURRENTTIMEMEMBER, listed
            /// next, is 63. A new keyword inserted in the middle would need the numbers after it
            /// shifted to keep them unique.
            /// </summary>
            public static tokenId TOKEN_KPICURRENTTIMEMEMBER => _unique_TOKEN_KPICURRENTTIMEMEMBER;
            public bool IsTOKEN_KPICURRENTTIMEMEMBER => Tag == 63;

            public static tokenId TOKEN_KPIGOAL => _unique_TOKEN_KPIGOAL;
            public bool IsTOKEN_KPIGOAL => Tag == 64;

            public static tokenId TOKEN_KPISTATUS => _unique_TOKEN_KPISTATUS;
            public bool IsTOKEN_KPISTATUS => Tag == 65;

            public static tokenId TOKEN_KPITREND => _unique_TOKEN_KPITREND;
            public bool IsTOKEN_KPITREND => Tag == 66;

            public static tokenId TOKEN_KPIWEIGHT => _unique_TOKEN_KPIWEIGHT;
            public bool IsTOKEN_KPIWEIGHT => Tag == 67;

            public static tokenId TOKEN_KPIVALUE => _unique_TOKEN_KPIVALUE;
            public bool IsTOKEN_KPIVALUE => Tag == 68;

            public static tokenId TOKEN_LANGUAGE => _unique_TOKEN_LANGUAGE;
            public bool IsTOKEN_LANGUAGE => Tag == 69;

            public static tokenId TOKEN_MAXROWS => _unique_TOKEN_MAXROWS;
            public bool IsTOKEN_MAXROWS => Tag == 70;

            public static tokenId TOKEN_MEASUREGROUPMEASURES => _unique_TOKEN_MEASUREGROUPMEASURES;
            public bool IsTOKEN_MEASUREGROUPMEASURES => Tag == 71;

            public static tokenId TOKEN_MEMBERVALUE => _unique_TOKEN_MEMBERVALUE;
            public bool IsTOKEN_MEMBERVALUE => Tag == 72;

            public static tokenId TOKEN_MOVE => _unique_TOKEN_MOVE;
            public bool IsTOKEN_MOVE => Tag == 73;

            /// <summary>
            /// TOKEN_ON_OPEN takes 74, between TOKEN_MOVE at 73 and TOKEN_NONEMPTY at 75, following
            /// the order of this list.
            /// </summary>
            public static tokenId TOKEN_ON_OPEN => _unique_TOKEN_ON_OPEN;
            public bool IsTOKEN_ON_OPEN => Tag == 74;

            public static tokenId TOKEN_NONEMPTY => _unique_TOKEN_NONEMPTY;
            public bool IsTOKEN_NONEMPTY => Tag == 75;

            public static tokenId TOKEN_ORDER => _unique_TOKEN_ORDER;
            public bool IsTOKEN_ORDER => Tag == 76;

            public static tokenId TOKEN_ORDINAL => _unique_TOKEN_ORDINAL;
            public bool IsTOKEN_ORDINAL => Tag == 77;

            public static tokenId TOKEN_PROPERTY => _unique_TOKEN_PROPERTY;
            public bool IsTOKEN_PROPERTY => Tag == 78;

            public static tokenId TOKEN_PROPRIETARY => _unique_TOKEN_PROPRIETARY;
            public bool IsTOKEN_PROPRIETARY => Tag == 79;

            public static tokenId TOKEN_REFRESH => _unique_TOKEN_REFRESH;
            public bool IsTOKEN_REFRESH => Tag == 80;

            public static tokenId TOKEN_RETURN => _unique_TOKEN_RETURN;
            public bool IsTOKEN_RETURN => Tag == 81;

            public static tokenId TOKEN_ROLLUP => _unique_TOKEN_ROLLUP;
            public bool IsTOKEN_ROLLUP => Tag == 82;

            public static tokenId TOKEN_ROWSET => _unique_TOKEN_ROWSET;
            public bool IsTOKEN_ROWSET => Tag == 83;

            /// <summary>
            /// For example, an instance whose Tag is 84 makes IsTOKEN_SELECT true, and every other
            /// Is test in this file returns false for it.
            /// </summary>
            public static tokenId TOKEN_SELECT => _unique_TOKEN_SELECT;
            public bool IsTOKEN_SELECT => Tag == 84;

            public static tokenId TOKEN_SIBLINGS => _unique_TOKEN_SIBLINGS;
            public bool IsTOKEN_SIBLINGS => Tag == 85;

            /// <summary>
            /// TOKEN_SKIPPED_LEVELS ends this range at 86; every keyword here falls between 58 and
            /// 86 inclusive.
            /// </summary>
            public static tokenId TOKEN_SKIPPED_LEVELS => _unique_TOKEN_SKIPPED_LEVELS;
            public bool IsTOKEN_SKIPPED_LEVELS => Tag == 86;
        }
    }
}
