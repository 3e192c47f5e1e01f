/*
 * Describes the slicer resource type to the resource framework: its supported schema versions,
 * display name, the permission rules combined for it and a visibility switch.
 */
using System;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Resources.Slicers
{
  public class SlicerTypeInfo : ResourceTypeInfo
  {
    public override Version CurrentSchemaVersion
    {
      get
      {
        return new Version(18, 0);
      }
    }

    public override Version MinimumUpgradableSchemaVersion
    {
      get
      {
        return new Version(16, 0);
      }
    }

    public override string LocalizedName
    {
      get { return ResourceText.TypeName_Slicer; }
    }

    public override PermissionRequirements PermissionRequirements
    {
      get
      {
        // Joins a designer-only rule for the Profile design action with the legacy permission
        // rules in one composite requirement.
        return new CompositePermissionRequirements(
          new DesignerOnlyResourceTypePermissionRequirements(ResourceDesignPermissionAction.Profile),
          new LegacyPermissionRequirements());
      }
    }

    public override bool IsVisible
    {
      get
      {
        // Read from the LegacySlicers system setting on every access, so a setting change is
        // picked up on the next read.
        return StaticSettingFactory.GetSystemSetting<LegacySlicers>().Value;
      }
    }
  }
}
