/*
 * Describes the configured-cube resource type to the resource system: schema versions that can be
 * upgraded, display name, combined permission rules, and a visibility switch read from a system
 * setting.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using GarmeFen.Resources.DataSources;

namespace GarmeFen.Resources.CubeConfiguration
{
	/// <summary>
	/// Describes a <see cref="ConfiguredCube"/> BI Resource and handles resource loading
	/// and upgrading.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This class needs some references, and is not big.")]
	public class ConfiguredCubeTypeInfo : ResourceTypeInfo
	{
		/// <inheritdoc />
		public override Version CurrentSchemaVersion
		{
			get { return new Version(4, 0); }
		}

		/// <inheritdoc />
		public override Version MinimumUpgradableSchemaVersion
		{
			// Stored resources from schema 2.0 up to the current 4.0 can be upgraded; older ones
			// cannot.
			get { return new Version(2, 0); }
		}

		/// <inheritdoc />
		public override string LocalizedName
		{
			get { return ResourceText.TypeName_ConfiguredCube; }
		}

		/// <inheritdoc />
		public override bool AffectsAvailableConnections
		{
			get { return true; }
		}

		/// <inheritdoc />
		public override PermissionRequirements PermissionRequirements
		{
			get
			{
				// Both requirement sets are wrapped into one composite that is passed back to
				// callers.
				return new CompositePermissionRequirements(
					new LicensedReportingConfigurationPermissionRequirements(),
					new LegacyPermissionRequirements());
			}
		}

		/// <inheritdoc />
		public override bool IsVisible
		{
			// The setting is looked up on every access rather than cached here.
			get { return StaticSettingFactory.GetSystemSetting<LegacyCubeConfigurations>().Value; }
		}
	}
}
