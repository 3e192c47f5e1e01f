/*
 * Lists each schema version a data source resource has had, as public static fields.
 * DataSourceResourceVersions reads every public static field here by reflection and takes the
 * highest as the current version. A field with a higher number therefore raises the current schema
 * version with no other change, and each public static field here must be a Version for that cast
 * to work.
 */
using System;

namespace ObmeDor.UI.Resources.TypeInfo
{
	internal static class DataSourceResourceVersion
	{
		/// <summary>
		/// Versions compare part by part as numbers, major then minor then build, so 2016.1.8 is
		/// below 2017.1.1.
		/// </summary>
		public static readonly Version V2016P1R01 = new Version("2016.1.1");
		public static readonly Version V2016P1R02 = new Version("2016.1.2");
		public static readonly Version V2016P1R03 = new Version("2016.1.3");
		public static readonly Version V2016P1R04 = new Version("2016.1.4");
		public static readonly Version V2016P1R05 = new Version("2016.1.5");
		public static readonly Version V2016P1R06 = new Version("2016.1.6");
		public static readonly Version V2016P1R07 = new Version("2016.1.7");
		public static readonly Version V2016P1R08 = new Version("2016.1.8");
		public static readonly Version V2017P1R01 = new Version("2017.1.1");
		public static readonly Version V2017P1R02 = new Version("2017.1.2");
		public static readonly Version V2017P1R03 = new Version("2017.1.3");
		public static readonly Version V2017P1R04 = new Version("2017.1.4");
		public static readonly Version V2017P1R05 = new Version("2017.1.5");
		public static readonly Version V2017P1R06 = new Version("2017.1.6");
		public static readonly Version V2017P1R07 = new Version("2017.1.7");
		public static readonly Version V2017P1R08 = new Version("2017.1.8");
		public static readonly Version V2017P1R09 = new Version("2017.1.9");
		/// <summary>
		/// Numeric comparison puts 2017.1.10 above 2017.1.9, although as text it would sort before
		/// it.
		/// </summary>
		public static readonly Version V2017P1R10 = new Version("2017.1.10");
		public static readonly Version V2017P1R11 = new Version("2017.1.11");
		public static readonly Version V2017P2R01 = new Version("2017.2.1");
		public static readonly Version V2017P2R02 = new Version("2017.2.2");
		public static readonly Version V2017P2R03 = new Version("2017.2.3");
		public static readonly Version V2017P2R04 = new Version("2017.2.4");
		/// <summary>
		/// A two-part version has build -1, and minor is compared first, so 2017.3 is above every
		/// 2017.2.x.
		/// </summary>
		public static readonly Version V2017P3 = new Version("2017.3");
		public static readonly Version V2017P4 = new Version("2017.4");
		public static readonly Version V2017P5 = new Version("2017.5");
		public static readonly Version V2017P6 = new Version("2017.6");
		public static readonly Version V2019P1 = new Version("2019.1");
		public static readonly Version V2020P1 = new Version("2020.1");
		public static readonly Version V2021P1 = new Version("2021.1");
		public static readonly Version V2021P2 = new Version("2021.2");
		public static readonly Version V2021P3 = new Version("2021.3");
		public static readonly Version V2022P1 = new Version("2022.1");
		public static readonly Version V2022P2 = new Version("2022.2");
		public static readonly Version V2022P3 = new Version("2022.3");
		public static readonly Version V2022P4 = new Version("2022.4");
		public static readonly Version V2022P5 = new Version("2022.5");
		public static readonly Version V2024P1 = new Version("2024.1");
		/// <summary>
		/// 2026.1 is the highest value, so it is the version LatestVersion returns.
		/// </summary>
		public static readonly Version V2026P1 = new Version("2026.1");
	}
}
