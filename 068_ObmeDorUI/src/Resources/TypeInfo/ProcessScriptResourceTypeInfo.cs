using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Resources.Serialization;

namespace ObmeDor.UI.Resources.TypeInfo
{
	/// <summary>
	/// Database script kind, placed under the shared model containers.
	/// </summary>
	public class ProcessScriptResourceTypeInfo : ModellerSubResourceTypeInfo
	{
		public override string LocalizedName
		{
			get { return ProcessScriptText.DatabaseScript; }
		}

		public override Version CurrentSchemaVersion
		{
			get { return ProcessScriptResourceVersions.LatestVersion; }
		}

		public override Version MinimumUpgradableSchemaVersion
		{
			// Stored scripts older than this four-part version are outside the upgrade chain.
			get { return new Version(2014, 0, 80, 1); }
		}

		public override IEnumerable<IResourceUpgrade> Upgrades
		{
			get { return ProcessScriptResourceUpgraderProvider.Upgraders; }
		}
	}

	public static class ProcessScriptResourceVersions
	{
		private static IEnumerable<Version> GetVersions()
		{
			//
			// Use reflection to get hold of all versions we know about.
			//
			return typeof(ProcessScriptResourceVersion)
				.GetFields(BindingFlags.Static | BindingFlags.Public)
				.Select(field => (Version)field.GetValue(null));
		}


		/// <summary>
		/// Initialized once; if the version class had no public static fields, Max would throw at
		/// type initialization.
		/// </summary>
		public static Version LatestVersion { get; } = GetVersions().Max();
	}

	/// <summary>
	/// This class is a constant class rather than an enum so that new versions can
	/// easily be added without fear of redundancy (due to multiple releases in a year)
	/// or corruption (such as through renumbering, converting into an enum,
	/// converting into a constant class).
	/// </summary>
	/// <remarks>
	/// ProcessScriptResourceVersions has its own version format, which is decoupled from the actual product version.
	/// The numbers represent basic changes that allow us to perform upgrades easily.
	/// The product release has multiple, ongoing, major releases per year.
	/// (would we ever need to increment the YEAR?).
	/// </remarks>
	internal static class ProcessScriptResourceVersion
	{
		/// <summary>
		/// Version.Max compares by component, so 2017.2.1 outranks every 2016.1 entry regardless of
		/// field order.
		/// </summary>
		public static readonly Version V2016P1R01 = new Version("2016.1.1");
		public static readonly Version V2016P1R02 = new Version("2016.1.2");
		public static readonly Version V2016P1R03 = new Version("2016.1.3");
		public static readonly Version V2017P2R01 = new Version("2017.2.1");
	}
}
