/*
 * Supplies the dashboard type's metadata: schema version 16.0 is current, documents from 13.0
 * upward can be upgraded, and designing requires Modify permission.
 */
using System;

using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace GarmeFen.Resources.Dashboards
{
  public class DashboardTypeInfo : ResourceTypeInfo
  {
    public override Version CurrentSchemaVersion => new Version(16, 0);

    public override Version MinimumUpgradableSchemaVersion => new Version(13, 0);

    public override string LocalizedName => DashboardResourceText.DashboardTypeName;

    public override PermissionRequirements PermissionRequirements => new ResourceTypePermissionRequirements(ResourceDesignPermissionAction.Modify);
  }
}
