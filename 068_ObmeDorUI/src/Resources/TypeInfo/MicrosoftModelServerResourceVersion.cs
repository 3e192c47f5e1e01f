/*
 * Schema versions of the model server resource, read by reflection in
 * MicrosoftModelServerResourceVersions. The largest, 2024.1, is the current version. Every public
 * static field here must be a Version.
 */
using System;

namespace ObmeDor.UI.Resources.TypeInfo
{
	internal static class MicrosoftModelServerResourceVersion
	{
		public static readonly Version V2016P1R01 = new Version("2016.1.1");
		public static readonly Version V2016P1R02 = new Version("2016.1.2");
		public static readonly Version V2016P1R03 = new Version("2016.1.3");
		public static readonly Version V2016P1R04 = new Version("2016.1.4");
		public static readonly Version V2017P1R01 = new Version("2017.1.1");
		public static readonly Version V2018P1 = new Version("2018.1");
		public static readonly Version V2024P1 = new Version("2024.1");
	}
}
