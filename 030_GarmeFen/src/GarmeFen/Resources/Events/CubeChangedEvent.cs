/*
 * An OLAP event treated as a time condition that needs a native cube.
 */
using System;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Events;

namespace GarmeFen.Resources.Events;

[Serializable]
[ResourceTypeInfo(typeof(CubeChangedEventTypeInfo))]
public class CubeChangedEvent : OlapEvent, INotifyOnExport
{
    public override ConditionBehavior Behavior => ConditionBehavior.Time;

    public override bool RequiresNativeCube => true;
}
