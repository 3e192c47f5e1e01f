/*
 * Stamps each timed activity record with the name of the machine running the code, and is
 * registered as one shared instance for IActivityLogInfoSetter.
 */
using System;
using Autofac.AttributeExtensions;
using Pelvazo.ActivityLogging;

namespace GarmeFen.Portal.ActivityLogging
{
    /// <summary>
    /// Implementation for the ActivityLog.
    ///</summary>
    [SingleInstance(As = new[] { typeof(IActivityLogInfoSetter) })]
    public class ActivityLogInfoSetter : IActivityLogInfoSetter
    {
        public void Set(TimedActivityRecord record)
        {
            record.WebServerName = Environment.MachineName;
        }
    }
}
