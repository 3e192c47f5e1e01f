using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.Serialization;

namespace ObmeDor.UI.Resources.TypeInfo
{
	/// <summary>
	/// Metadata kind that lives only inside a data source resource; it is hidden and cannot sit at
	/// the top level.
	/// </summary>
	public class DataSourceMetadataResourceTypeInfo : ResourceTypeInfo
	{
		public override string LocalizedName
		{
			get { return "DataSourceMetadataResource"; }
		}

		public override bool CanBeTopLevelResource
		{
			get { return false; }
		}

		public override IEnumerable<Type> AllowedContainerTypes
		{
			get { yield return typeof(DataSourceResource); }
		}

		public override bool IsVisible
		{
			get { return false; }
		}

		public override Version CurrentSchemaVersion
		{
			get { return DataSourceMetadataResourceVersions.LatestVersion; }
		}

		public override Version MinimumUpgradableSchemaVersion
		{
			get { return new Version(2014, 0, 80, 1); }
		}

		public override IEnumerable<IResourceUpgrade> Upgrades
		{
			get { return DataSourceMetadataResourceUpgraderProvider.Upgraders; }
		}
	}

	public static class DataSourceMetadataResourceVersions
	{
		/// <summary>
		/// Reflection picks up every public static field of the version class, so adding a field is
		/// enough to register a version.
		/// </summary>
		private static IEnumerable<Version> GetVersions()
		{
			return typeof(DataSourceMetadataResourceVersion)
				.GetFields(BindingFlags.Static | BindingFlags.Public)
				.Select(field => (Version)field.GetValue(null));
		}

		/// <summary>
		/// Computed once on first use of the class; the highest version wins, for example 2017.1.5
		/// over 2016.1.5, whatever order the fields are declared in.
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
	/// DataSourceMetadataResource has its own version format, which is decoupled from the actual product version.
	/// The numbers represent basic changes that allow us to perform upgrades easily.
	/// The product release has multiple, ongoing, major releases per year.
	/// (would we ever need to increment the YEAR?).
	/// </remarks>
	internal static class DataSourceMetadataResourceVersion
	{
		/// <summary>
		/// Each field must be a public static Version, since the reflection cast fails at type
		/// initialization on any other type.
		/// </summary>
		public static readonly Version V2016P1R01 = new Version("2016.1.1");
		public static readonly Version V2016P1R02 = new Version("2016.1.2");
		public static readonly Version V2016P1R03 = new Version("2016.1.3");
		public static readonly Version V2016P1R04 = new Version("2016.1.4");
		public static readonly Version V2016P1R05 = new Version("2016.1.5");
		public static readonly Version V2017P1R01 = new Version("2017.1.1");
		public static readonly Version V2017P1R02 = new Version("2017.1.2");
		public static readonly Version V2017P1R03 = new Version("2017.1.3");
		public static readonly Version V2017P1R04 = new Version("2017.1.4");
		public static readonly Version V2017P1R05 = new Version("2017.1.5");
	}
}
