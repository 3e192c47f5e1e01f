/*
 * Type metadata for cube-changed events: schema 3.0, upgradable from 2.0, plus a localized name.
 */
using System;
using GarmeFen.Core.Resources;

namespace GarmeFen.Resources.Events;

public class CubeChangedEventTypeInfo : EventTypeInfo
{
    public override Version CurrentSchemaVersion { get { return new Version(3, 0); } }

    public override Version MinimumUpgradableSchemaVersion { get { return new Version(2, 0); } }

    public override String LocalizedName { get { return ResourceText.TypeName_CubeChangedEvent; } }
}
