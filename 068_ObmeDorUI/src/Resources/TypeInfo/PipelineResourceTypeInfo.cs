/*
 * Declares how pipeline sub-resources are versioned. PipelineResourceTypeInfo reports its current
 * schema as PipelineResourceVersions.LatestVersion, which is computed once by reflecting over the
 * public static fields of PipelineResourceVersion and taking the largest. Adding a new public
 * static Version field to that class therefore raises the current schema version with no other
 * edit, while the upgrade steps come separately from PipelineResourceUpgraderProvider.
 * PublishedPipelineResourceTypeInfo reads the same LatestVersion and the same upgraders, so the
 * two stay in step.
 */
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
	/// Keeps the base class's rules that the resource is never top level and may only sit in
	/// ModelTypesProvider.ContainerTypes; only the name, versions and upgrades are set here.
	/// </summary>
	public class PipelineResourceTypeInfo : ModellerSubResourceTypeInfo
	{
		public override string LocalizedName
		{
			get { return PipelineText.PipelineResourceName; }
		}

		public override Version CurrentSchemaVersion
		{
			// LatestVersion is fixed after the first access to PipelineResourceVersions, so every
			// get returns the same instance.
			get { return PipelineResourceVersions.LatestVersion; }
		}

		public override Version MinimumUpgradableSchemaVersion
		{
			// Compared component by component: 2014.0.80 with no fourth part ranks below this,
			// because a missing revision counts as -1 and -1 is less than 1.
			get { return new Version(2014, 0, 80, 1); }
		}

		public override IEnumerable<IResourceUpgrade> Upgrades
		{
			// Uses the same provider as PublishedPipelineResourceTypeInfo, but here the steps are
			// returned unwrapped, so their messages reach the caller's logger.
			get { return PipelineResourceUpgraderProvider.Upgraders; }
		}
	}

	public static class PipelineResourceVersions
	{
		/// <summary>
		/// Lists only public static fields, so private or instance fields are ignored. A public
		/// static field of any type other than Version would make the cast throw
		/// InvalidCastException. The order of the returned fields does not matter because only the
		/// maximum is used.
		/// </summary>
		private static IEnumerable<Version> GetVersions()
		{
			//
			// Use reflection to get hold of all versions we know about.
			//
			return typeof(PipelineResourceVersion)
				.GetFields(BindingFlags.Static | BindingFlags.Public)
				.Select(field => (Version)field.GetValue(null));
		}

		/// <summary>
		/// Initialized once, on the first access to this class. Max compares each part as an
		/// integer, not as text: 2019.10 beats 2019.9, 2017.3 beats 2017.2.10 because the minor
		/// part 3 exceeds 2, and 2019.10.1 beats 2019.10 because an absent build part counts as -1.
		/// With the fields shown, the result is 2026.7. An empty field list would make Max throw,
		/// which surfaces as a TypeInitializationException.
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
	/// PipelineResourceVersions has its own version format, which is decoupled from the actual product version.
	/// The numbers represent basic changes that allow us to perform upgrades easily.
	/// The product release has multiple, ongoing, major releases per year.
	/// (would we ever need to increment the YEAR?).
	/// </remarks>
	internal static class PipelineResourceVersion
	{
		public static readonly Version V2016P1R01 = new Version("2016.1.1");
		public static readonly Version V2016P1R02 = new Version("2016.1.2");
		public static readonly Version V2016P1R03 = new Version("2016.1.3");
		public static readonly Version V2016P1R04 = new Version("2016.1.4");
		public static readonly Version V2016P1R05 = new Version("2016.1.5");
		public static readonly Version V2016P1R06 = new Version("2016.1.6");
		public static readonly Version V2017P1R01 = new Version("2017.1.1");
		public static readonly Version V2017P1R02 = new Version("2017.1.2");
		public static readonly Version V2017P1R03 = new Version("2017.1.3");
		public static readonly Version V2017P1R04 = new Version("2017.1.4");
		public static readonly Version V2017P1R05 = new Version("2017.1.5");
		public static readonly Version V2017P1R06 = new Version("2017.1.6");
		public static readonly Version V2017P1R07 = new Version("2017.1.7");
		public static readonly Version V2017P1R08 = new Version("2017.1.8");
		/// <summary>
		/// Two-digit parts sort numerically, so 2017.2.10 still ranks after 2017.2.9.
		/// </summary>
		public static readonly Version V2017P2R01 = new Version("2017.2.1");
		public static readonly Version V2017P2R02 = new Version("2017.2.2");
		public static readonly Version V2017P2R03 = new Version("2017.2.3");
		public static readonly Version V2017P2R04 = new Version("2017.2.4");
		public static readonly Version V2017P2R05 = new Version("2017.2.5");
		public static readonly Version V2017P2R06 = new Version("2017.2.6");
		public static readonly Version V2017P2R07 = new Version("2017.2.7");
		public static readonly Version V2017P2R08 = new Version("2017.2.8");
		public static readonly Version V2017P2R09 = new Version("2017.2.9");
		public static readonly Version V2017P2R10 = new Version("2017.2.10");
		/// <summary>
		/// Two-part entries like this one have no build part, yet they rank above every three-part
		/// entry of the same year that has a lower minor part.
		/// </summary>
		public static readonly Version V2017P3 = new Version("2017.3");
		public static readonly Version V2018P1 = new Version("2018.1");
		public static readonly Version V2018P2 = new Version("2018.2");
		public static readonly Version V2018P3 = new Version("2018.3");
		public static readonly Version V2018P4 = new Version("2018.4");
		public static readonly Version V2019P1 = new Version("2019.1");
		public static readonly Version V2019P2 = new Version("2019.2");
		public static readonly Version V2019P3 = new Version("2019.3");
		public static readonly Version V2019P4 = new Version("2019.4");
		public static readonly Version V2019P5 = new Version("2019.5");
		public static readonly Version V2019P6 = new Version("2019.6");
		public static readonly Version V2019P7 = new Version("2019.7");
		public static readonly Version V2019P8 = new Version("2019.8");
		public static readonly Version V2019P9 = new Version("2019.9");
		public static readonly Version V2019P10 = new Version("2019.10");
		/// <summary>
		/// Ranks just above 2019.10 and below 2020.1.
		/// </summary>
		public static readonly Version V2019P10R01 = new Version("2019.10.1");
		public static readonly Version V2020P1 = new Version("2020.1");
		public static readonly Version V2020P2 = new Version("2020.2");
		public static readonly Version V2021P1 = new Version("2021.1");
		public static readonly Version V2021P2 = new Version("2021.2");
		/// <summary>
		/// A minor part of 0 is valid and ranks below 2022.1.
		/// </summary>
		public static readonly Version V2022P0 = new Version("2022.0");
		public static readonly Version V2022P1 = new Version("2022.1");
		public static readonly Version V2022P2 = new Version("2022.2");
		public static readonly Version V2022P3 = new Version("2022.3");
		public static readonly Version V2022P4 = new Version("2022.4");
		public static readonly Version V2023P0 = new Version("2023.0");
		public static readonly Version V2023P1 = new Version("2023.1");
		public static readonly Version V2023P2 = new Version("2023.2");
		public static readonly Version V2023P3 = new Version("2023.3");
		public static readonly Version V2023P4 = new Version("2023.4");
		public static readonly Version V2023P5 = new Version("2023.5");
		public static readonly Version V2023P6 = new Version("2023.6");
		public static readonly Version V2024P1 = new Version("2024.1");
		public static readonly Version V2024P2 = new Version("2024.2");
		public static readonly Version V2024P3 = new Version("2024.3");
		public static readonly Version V2024P4 = new Version("2024.4");
		public static readonly Version V2024P5 = new Version("2024.5");
		public static readonly Version V2024P6 = new Version("2024.6");
		public static readonly Version V2024P7 = new Version("2024.7");
		public static readonly Version V2024P8 = new Version("2024.8");
		public static readonly Version V2024P9 = new Version("2024.9");
		public static readonly Version V2025P1 = new Version("2025.1");
		public static readonly Version V2025P2 = new Version("2025.2");
		public static readonly Version V2025P3 = new Version("2025.3");
		public static readonly Version V2025P4 = new Version("2025.4");
		public static readonly Version V2025P5 = new Version("2025.5");
		public static readonly Version V2025P6 = new Version("2025.6");
		public static readonly Version V2025P7 = new Version("2025.7");
		public static readonly Version V2026P1 = new Version("2026.1");
		public static readonly Version V2026P2 = new Version("2026.2");
		public static readonly Version V2026P3 = new Version("2026.3");
		public static readonly Version V2026P4 = new Version("2026.4");
		public static readonly Version V2026P5 = new Version("2026.5");
		public static readonly Version V2026P6 = new Version("2026.6");
		/// <summary>
		/// This is the largest entry, so it is what LatestVersion returns. A new entry becomes
		/// current only if it compares higher than this one.
		/// </summary>
		public static readonly Version V2026P7 = new Version("2026.7");
	}
}
