/*
 * Describes the Webpage resource type. The current schema version is 2.0, the minimum upgradable
 * version is 1.0, the name comes from localized resource text, and the required permission is the
 * ManageDashboard design action.
 */
using System;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace GarmeFen.Resources
{
  public class WebpageTypeInfo : ResourceTypeInfo
  {
    public override Version CurrentSchemaVersion
    {
      get
      {
        return new Version("2.0");
      }
    }

    public override Version MinimumUpgradableSchemaVersion
    {
      get
      {
        return new Version("1.0");
      }
    }

    public override string LocalizedName
    {
      get
      {
        return ResourceText.TypeName_Webpage;
      }
    }

    public override PermissionRequirements PermissionRequirements => new ResourceTypePermissionRequirements(ResourceDesignPermissionAction.ManageDashboard);
  }
}
