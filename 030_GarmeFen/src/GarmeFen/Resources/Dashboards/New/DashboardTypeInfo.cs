/*
 * Registers the new dashboard resource type, which accepts stored schema versions 13.0 through
 * 17.0 for upgrade.
 */
using System;
using GarmeFen.Core.Resources;

namespace GarmeFen.Resources.Dashboards.New;

public class DashboardTypeInfo : ResourceTypeInfo
{
	public override Version CurrentSchemaVersion => new Version(17, 0);

	public override Version MinimumUpgradableSchemaVersion => new Version(13, 0);

	public override string LocalizedName => "New dashboard";
}
