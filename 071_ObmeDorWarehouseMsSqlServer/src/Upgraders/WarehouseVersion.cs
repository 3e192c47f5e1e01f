/*
 * Declares one System.Version value per warehouse schema release, each parsed from a dotted string
 * when the static class is first used. System.Version compares the parts one by one, so the
 * fields, listed in ascending order, also compare in ascending order. Each string must parse,
 * because a malformed one would make the Version constructor throw during type initialization and
 * break every use of the class.
 */
using System;

namespace ObmeDor.Warehouse.MsSqlServer.Upgraders
{
    /// <summary>
    /// Every field is static readonly, so each Version object is created once and shared by all
    /// readers.
    /// </summary>
    public static class WarehouseVersion
    {
        /// <summary>
        /// Version parses each part as an integer, so "01" becomes 1 and this value equals new
        /// Version("2015.0.1"); it still sorts before V2015P0R02.
        /// </summary>
        public static readonly Version V2015P0R01 = new Version("2015.0.01");
        public static readonly Version V2015P0R02 = new Version("2015.0.2");
        public static readonly Version V2015P0R03 = new Version("2015.0.3");
        public static readonly Version V2015P0R04 = new Version("2015.0.4");
        public static readonly Version V2016P0R01 = new Version("2016.0.1");
        public static readonly Version V2016P0R02 = new Version("2016.0.2");
        public static readonly Version V2016P0R03 = new Version("2016.0.3");
        public static readonly Version V2016P0R04 = new Version("2016.0.4");
        public static readonly Version V2016P0R05 = new Version("2016.0.5");
        public static readonly Version V2016P0R06 = new Version("2016.0.6");
        public static readonly Version V2016P0R07 = new Version("2016.0.7");
        public static readonly Version V2016P1R01 = new Version("2016.1.1");
        public static readonly Version V2016P1R02 = new Version("2016.1.2");
        public static readonly Version V2017P1R01 = new Version("2017.1.1");
        public static readonly Version V2017P1R02 = new Version("2017.1.2");
        public static readonly Version V2017P1R03 = new Version("2017.1.3");
        /// <summary>
        /// A two-part string leaves Build and Revision undefined (-1), and Version ranks an
        /// undefined part below any defined one. So 2017.2 compares greater than 2017.1.3 on the
        /// minor part, yet 2017.2 is not equal to 2017.2.0.
        /// </summary>
        public static readonly Version V2017P2 = new Version("2017.2");
        public static readonly Version V2017P3 = new Version("2017.3");
        public static readonly Version V2017P4 = new Version("2017.4");
        public static readonly Version V2017P5 = new Version("2017.5");
        public static readonly Version V2018P1 = new Version("2018.1");
        public static readonly Version V2018P2 = new Version("2018.2");
        public static readonly Version V2018P3 = new Version("2018.3");
        public static readonly Version V2018P4 = new Version("2018.4");
        public static readonly Version V2018P5 = new Version("2018.5");
        /// <summary>
        /// This is the only three-part value from 2017.2 onward. 2018.5 has Build -1 and this one
        /// has Build 1, so V2018P5 &lt; V2018P5P1 &lt; V2019P1.
        /// </summary>
        public static readonly Version V2018P5P1 = new Version("2018.5.1");
        public static readonly Version V2019P1 = new Version("2019.1");
        public static readonly Version V2019P2 = new Version("2019.2");
        public static readonly Version V2019P3 = new Version("2019.3");
        public static readonly Version V2019P4 = new Version("2019.4");
        public static readonly Version V2019P5 = new Version("2019.5");
        public static readonly Version V2019P6 = new Version("2019.6");
        public static readonly Version V2019P7 = new Version("2019.7");
        public static readonly Version V2019P8 = new Version("2019.8");
        public static readonly Version V2019P9 = new Version("2019.9");
        public static readonly Version V2020P1 = new Version("2020.1");
        public static readonly Version V2021P1 = new Version("2021.1");
        public static readonly Version V2022P1 = new Version("2022.1");
        public static readonly Version V2022P2 = new Version("2022.2");
        public static readonly Version V2023P1 = new Version("2023.1");
        public static readonly Version V2023P2 = new Version("2023.2");
        public static readonly Version V2024P1 = new Version("2024.1");
        public static readonly Version V2024P2 = new Version("2024.2");
        public static readonly Version V2024P3 = new Version("2024.3");
        public static readonly Version V2024P4 = new Version("2024.4");
        public static readonly Version V2025P1 = new Version("2025.1");
        public static readonly Version V2025P2 = new Version("2025.2");
        public static readonly Version V2025P3 = new Version("2025.3");
        public static readonly Version V2025P4 = new Version("2025.4");
        public static readonly Version V2025P5 = new Version("2025.5");
        /// <summary>
        /// This is the highest value declared here; a new entry such as 2026.2 added below it would
        /// keep the fields in ascending Version order.
        /// </summary>
        public static readonly Version V2026P1 = new Version("2026.1");
    }
}
