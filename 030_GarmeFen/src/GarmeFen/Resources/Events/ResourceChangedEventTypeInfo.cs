/*
 * Type metadata for resource-changed events: schema 2.0, upgradable from 1.0, plus a localized
 * name.
 */
using System;
using GarmeFen.Core.Resources;

namespace GarmeFen.Resources.Events;

public class ResourceChangedEventTypeInfo : EventTypeInfo
{
    public override Version CurrentSchemaVersion { get { return new Version(2, 0); } }

    public override Version MinimumUpgradableSchemaVersion { get { return new Version(1, 0); } }

    public override String LocalizedName { get { return ResourceText.TypeName_ResourceChangedEvent; } }
}
