/*
 * Builds TimedActivityRecord values for a viewer and a resource, with overloads that add either an
 * action name or a dashboard id.
 */
using System;
using Pelvazo.ActivityLogging;

namespace GarmeFen.Portal.ActivityLogging;

public interface IClientTimedActivityFactory
{
    TimedActivityRecord Create(string viewerName, Guid resourceId);
    TimedActivityRecord Create(string viewerName, string actionName, Guid resourceId);
    TimedActivityRecord Create(string viewerName, Guid dashboardId, Guid resourceId);
}
