/*
 * Type metadata for scheduled events: schema 3.0, upgradable from 1.0, plus a localized name.
 */
using System;
using NodaTime;
using GarmeFen.Core.Resources;

namespace GarmeFen.Resources.Events;

public class ScheduledEventTypeInfo : EventTypeInfo
{
    public override Version CurrentSchemaVersion
    {
        get { return new Version(3, 0); }
    }

    public override Version MinimumUpgradableSchemaVersion
    {
        get { return new Version(1, 0); }
    }

    public override String LocalizedName
    {
        get { return ResourceText.TypeName_ScheduledEvent; }
    }
}
