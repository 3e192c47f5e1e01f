/*
 * Describes the KPI resource type. Its schema version is now 10.0, upgrades are accepted from 8.0,
 * access needs both design and legacy permission requirements, and visibility follows a system
 * setting.
 */
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Resources.Kpis;

public class KpiTypeInfo : ResourceTypeInfo
{
    public override System.Version CurrentSchemaVersion => new(10, 0);
    public override System.Version MinimumUpgradableSchemaVersion => new(8, 0);
    public override string LocalizedName => ResourceText.TypeName_Kpi;

    /// <summary>
    /// Combines the permission to manage editor visibility with the legacy requirements in one
    /// composite.
    /// </summary>
    public override PermissionRequirements PermissionRequirements =>
        new CompositePermissionRequirements(
            new ResourceTypePermissionRequirements(ResourceDesignPermissionAction.ManageEditorVisibility),
            new LegacyPermissionRequirements());

    /// <summary>
    /// The LegacyKpis setting is looked up on every access, so this class caches nothing.
    /// </summary>
    public override bool IsVisible => StaticSettingFactory.GetSystemSetting<LegacyKpis>().Value;
    /// <summary>
    /// A single step goes straight from 8.0 to 10.0 and rewrites localizable strings in the XML.
    /// Its second delegate always throws NotSupportedException.
    /// </summary>
    public override IEnumerable<IResourceUpgrade> Upgrades => [
        new BasicResourceUpgrade(new Version(8, 0), new Version(10, 0), (xml, messages) => LocalizableStringBackwardsCompatibility.UpgradeLocalizableStrings(xml), (_, _) => throw new NotSupportedException()),
        ];
}
