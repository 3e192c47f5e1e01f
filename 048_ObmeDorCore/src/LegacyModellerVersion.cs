/*
 * Holds fixed System.Version values for Modeller releases, so other code can compare a version
 * against a named release instead of parsing a string in place. Each field is a static readonly
 * value built once by the type initializer, in declaration order. A malformed string here would
 * fail that initializer and make every field of the class unusable. Values come from
 * Version(string), so comparisons follow Version rules: Major first, then Minor, then Build, then
 * Revision. An absent component counts as -1 and so sorts below any present one.
 */
using System;

namespace ObmeDor.Core
{

    /// <summary>
    /// The class holds only fields and no methods, so callers do any ordering or equality checks
    /// with the Version operators.
    /// </summary>
    public static class LegacyModellerVersion
    {
        // This class contains versions of Modeller that are specified in the code.

        public static readonly Version V2014P0R80P1 = new Version("2014.0.80.1");
        /// <summary>
        /// Three components leave Revision at -1, so this equals new Version(2015, 0, 1) but not
        /// new Version(2015, 0, 1, 0), whose Revision is 0.
        /// </summary>
        public static readonly Version V2015P0R1 = new Version("2015.0.1");
        public static readonly Version V2015P0R2 = new Version("2015.0.2");
        public static readonly Version V2015P0R3 = new Version("2015.0.3");
        public static readonly Version V2015P0R4 = new Version("2015.0.4");
        public static readonly Version V2015P0R5 = new Version("2015.0.5");
        public static readonly Version V2015P0R6 = new Version("2015.0.6");
        public static readonly Version V2015P0R7 = new Version("2015.0.7");
        public static readonly Version V2015P0R8 = new Version("2015.0.8");
        public static readonly Version V2015P0R9 = new Version("2015.0.9");
        public static readonly Version V2015P0R10 = new Version("2015.0.10");
        public static readonly Version V2015P0R11 = new Version("2015.0.11");
        public static readonly Version V2015P0R12 = new Version("2015.0.12");
        public static readonly Version V2015P0R13 = new Version("2015.0.13");
        public static readonly Version V2015P0R14 = new Version("2015.0.14");
        public static readonly Version V2015P0R15 = new Version("2015.0.15");
        public static readonly Version V2015P0R16 = new Version("2015.0.16");
        public static readonly Version V2015P0R17 = new Version("2015.0.17");
        public static readonly Version V2015P0R18 = new Version("2015.0.18");
        public static readonly Version V2015P0R19 = new Version("2015.0.19");
        public static readonly Version V2015P0R20 = new Version("2015.0.20");
        public static readonly Version V2015P0R21 = new Version("2015.0.21");
        public static readonly Version V2015P0R22 = new Version("2015.0.22");
        /// <summary>
        /// The leading zero is dropped when the component is parsed as an integer, so "2016.0.01"
        /// gives Build 1, equals a version parsed from "2016.0.1", and prints as "2016.0.1".
        /// </summary>
        public static readonly Version V2016P0R01 = new Version("2016.0.01");
        public static readonly Version V2016P0R02 = new Version("2016.0.02");
        public static readonly Version V2016P0R03 = new Version("2016.0.03");
        public static readonly Version V2016P0R04 = new Version("2016.0.04");
        public static readonly Version V2016P0R05 = new Version("2016.0.05");
        public static readonly Version V2016P0R06 = new Version("2016.0.06");
        public static readonly Version V2016P0R07 = new Version("2016.0.07");
        public static readonly Version V2016P0R08 = new Version("2016.0.08");
        public static readonly Version V2016P0R09 = new Version("2016.0.09");
        /// <summary>
        /// This sorts above V2016P0R09 because Build is compared as the number 10 against 9, not as
        /// text.
        /// </summary>
        public static readonly Version V2016P0R10 = new Version("2016.0.10");
        public static readonly Version V2016P0R11 = new Version("2016.0.11");
        public static readonly Version V2016P0R12 = new Version("2016.0.12");
        public static readonly Version V2016P0R13 = new Version("2016.0.13");
        public static readonly Version V2016P0R14 = new Version("2016.0.14");
        public static readonly Version V2016P0R15 = new Version("2016.0.15");
        public static readonly Version V2016P0R16 = new Version("2016.0.16");
        public static readonly Version V2016P0R17 = new Version("2016.0.17");
        public static readonly Version V2016P0R18 = new Version("2016.0.18");
        public static readonly Version V2016P0R19 = new Version("2016.0.19");
        public static readonly Version V2016P0R20 = new Version("2016.0.20");
        public static readonly Version V2016P0R21 = new Version("2016.0.21");
        public static readonly Version V2016P0R22 = new Version("2016.0.22");
        public static readonly Version V2016P0R23 = new Version("2016.0.23");
        public static readonly Version V2016P0R24 = new Version("2016.0.24");
        public static readonly Version V2016P0R25 = new Version("2016.0.25");
        public static readonly Version V2016P0R26 = new Version("2016.0.26");
        public static readonly Version V2016P0R27 = new Version("2016.0.27");
        public static readonly Version V2016P0R28 = new Version("2016.0.28");
        public static readonly Version V2016P0R29 = new Version("2016.0.29");
        public static readonly Version V2016P0R30 = new Version("2016.0.30");
        public static readonly Version V2016P0R31 = new Version("2016.0.31");
        public static readonly Version V2016P0R32 = new Version("2016.0.32");
        public static readonly Version V2016P0R33 = new Version("2016.0.33");
        /// <summary>
        /// Sits between its neighbours: 2016.0.33 (Revision -1) &lt; 2016.0.33.1 &lt; 2016.0.34,
        /// since Build decides first and Revision only breaks a tie.
        /// </summary>
        public static readonly Version V2016P0R33P1 = new Version("2016.0.33.1");
        public static readonly Version V2016P0R34 = new Version("2016.0.34");
        public static readonly Version V2016P0R35 = new Version("2016.0.35");
        public static readonly Version V2016P0R36 = new Version("2016.0.36");
        public static readonly Version V2016P0R37 = new Version("2016.0.37");
        /// <summary>
        /// Three patch values share Build 37 and differ only in Revision 1, 2 and 3, all above
        /// V2016P0R37 and below V2016P0R38.
        /// </summary>
        public static readonly Version V2016P0R37P1 = new Version("2016.0.37.1");
        public static readonly Version V2016P0R37P2 = new Version("2016.0.37.2");
        public static readonly Version V2016P0R37P3 = new Version("2016.0.37.3");
        public static readonly Version V2016P0R38 = new Version("2016.0.38");
        public static readonly Version V2016P0R39 = new Version("2016.0.39");
        public static readonly Version V2016P0R40 = new Version("2016.0.40");
        public static readonly Version V2016P0R41 = new Version("2016.0.41");
        public static readonly Version V2016P0R42 = new Version("2016.0.42");
        public static readonly Version V2016P0R43 = new Version("2016.0.43");
        public static readonly Version V2016P0R44 = new Version("2016.0.44");
        public static readonly Version V2016P0R45 = new Version("2016.0.45");
        public static readonly Version V2016P0R46 = new Version("2016.0.46");
        public static readonly Version V2016P0R47 = new Version("2016.0.47");
        public static readonly Version V2016P0R48 = new Version("2016.0.48");
        public static readonly Version V2016P0R49 = new Version("2016.0.49");
        public static readonly Version V2016P0R50 = new Version("2016.0.50");
        public static readonly Version V2016P0R51 = new Version("2016.0.51");
        public static readonly Version V2016P0R52 = new Version("2016.0.52");
        public static readonly Version V2016P0R53 = new Version("2016.0.53");
        public static readonly Version V2016P0R54 = new Version("2016.0.54");
        public static readonly Version V2016P0R55 = new Version("2016.0.55");
        public static readonly Version V2016P0R56 = new Version("2016.0.56");
        public static readonly Version V2016P0R57 = new Version("2016.0.57");
        public static readonly Version V2016P0R58 = new Version("2016.0.58");
        public static readonly Version V2016P0R59 = new Version("2016.0.59");
        public static readonly Version V2016P0R60 = new Version("2016.0.60");
        public static readonly Version V2016P0R61 = new Version("2016.0.61");
        public static readonly Version V2016P0R62 = new Version("2016.0.62");
        public static readonly Version V2016P0R63 = new Version("2016.0.63");
        public static readonly Version V2016P0R64 = new Version("2016.0.64");
        public static readonly Version V2016P0R65 = new Version("2016.0.65");
        public static readonly Version V2016P0R66 = new Version("2016.0.66");
        public static readonly Version V2016P0R67 = new Version("2016.0.67");
        public static readonly Version V2016P0R68 = new Version("2016.0.68");
        public static readonly Version V2016P0R69 = new Version("2016.0.69");
        public static readonly Version V2016P0R70 = new Version("2016.0.70");
        public static readonly Version V2016P0R71 = new Version("2016.0.71");
        public static readonly Version V2016P0R72 = new Version("2016.0.72");
        public static readonly Version V2016P0R73 = new Version("2016.0.73");
        public static readonly Version V2016P0R74 = new Version("2016.0.74");
        /// <summary>
        /// Minor is compared before Build, so 2016.1.1 is greater than 2016.0.74 even though its
        /// Build is smaller; the fields up to here are listed in ascending order.
        /// </summary>
        public static readonly Version V2016P1R01 = new Version("2016.1.1");


    }
}
