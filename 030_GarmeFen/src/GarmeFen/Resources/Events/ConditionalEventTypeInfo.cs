/*
 * Type metadata for conditional events: schema versions, name, permissions and visibility.
 */
using System;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Events;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Resources.Events;

public class ConditionalEventTypeInfo : EventTypeInfo
{
    public override Version CurrentSchemaVersion => new(3, 0);
    public override Version MinimumUpgradableSchemaVersion => new(2, 0);

    public override string LocalizedName => ResourceText.TypeName_ConditionalEvent;

    /// <summary>
    /// Callers must meet both the base publication requirement and the legacy requirement.
    /// </summary>
    public override PermissionRequirements PermissionRequirements => new CompositePermissionRequirements(base.PermissionRequirements, new LegacyPermissionRequirements());

    /// <summary>
    /// The type is shown only while the LegacyKpis system setting is on.
    /// </summary>
    public override bool IsVisible => StaticSettingFactory.GetSystemSetting<LegacyKpis>().Value;
}
