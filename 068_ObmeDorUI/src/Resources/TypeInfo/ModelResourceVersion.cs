/*
 * Schema versions of the model resource, as public static fields. ModelResourceVersions takes the
 * maximum of all of them by reflection as the current version, so field order does not matter and
 * only the values count. Any public static field added here must be a Version.
 */
using System;

namespace ObmeDor.UI.Resources.TypeInfo
{
	internal static class ModelResourceVersion
	{
		public static readonly Version V2016P1R01 = new Version("2016.1.1");
		public static readonly Version V2016P1R02 = new Version("2016.1.2");
		public static readonly Version V2016P1R03 = new Version("2016.1.3");
		public static readonly Version V2017P1R01 = new Version("2017.1.1");
		public static readonly Version V2017P1R02 = new Version("2017.1.2");
		public static readonly Version V2017P2 = new Version("2017.2");
		public static readonly Version V2017P3 = new Version("2017.3");
		public static readonly Version V2018P1 = new Version("2018.1");
		public static readonly Version V2018P2 = new Version("2018.2");
		public static readonly Version V2018P3 = new Version("2018.3");
		/// <summary>
		/// A missing build part counts as -1, so 2018.3.1 sorts after 2018.3 and before 2019.1.
		/// </summary>
		public static readonly Version V2018P3P1 = new Version("2018.3.1");
		public static readonly Version V2019P1 = new Version("2019.1");
		public static readonly Version V2019P2 = new Version("2019.2");
		public static readonly Version V2019P3 = new Version("2019.3");
		public static readonly Version V2019P4 = new Version("2019.4");
		public static readonly Version V2020P1 = new Version("2020.1");
		public static readonly Version V2020P2 = new Version("2020.2");
		public static readonly Version V2021P1 = new Version("2021.1");
		public static readonly Version V2021P2 = new Version("2021.2");
		public static readonly Version V2021P3 = new Version("2021.3");
		public static readonly Version V2022P1 = new Version("2022.1");
		public static readonly Version V2022P2 = new Version("2022.2");
		public static readonly Version V2023P1 = new Version("2023.1");
		public static readonly Version V2024P1 = new Version("2024.1");
		public static readonly Version V2025P1 = new Version("2025.1");
		public static readonly Version V2025P2 = new Version("2025.2");
		public static readonly Version V2026P1 = new Version("2026.1");
		/// <summary>
		/// 2026.2 is the highest, which makes it the current model schema version; a new field must
		/// exceed it to become current.
		/// </summary>
		public static readonly Version V2026P2 = new Version("2026.2");
	}
}
