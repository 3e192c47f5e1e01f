/*
 * Describes the composite KPI resource type: schema version 9.0 with 7.0 as the oldest upgradable
 * version, its localized name, its permission rules and its visibility.
 * CompositePermissionRequirements combines design-read permission on the type with the legacy
 * requirements, and the type is shown only when the LegacyScorecards system setting is on.
 */
using System;
using GarmeFen.Resources.Kpis;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Resources.Query.Filters;

namespace GarmeFen.Resources.Scorecards
{
    public class CompositeKpiTypeInfo: ResourceTypeInfo
    {
        #region ResourceTypeInfo overrides
        public override Version CurrentSchemaVersion => new Version(9, 0);
        public override Version MinimumUpgradableSchemaVersion => new Version(7, 0);
        public override string LocalizedName => ResourcesKpiText.CompositeKpiTypeName;

        public override PermissionRequirements PermissionRequirements =>
            new CompositePermissionRequirements(
                new ResourceTypePermissionRequirements(ResourceDesignPermissionAction.Read),
                new LegacyPermissionRequirements());

        public override bool IsVisible => StaticSettingFactory.GetSystemSetting<LegacyScorecards>().Value;
        #endregion
    }
}
