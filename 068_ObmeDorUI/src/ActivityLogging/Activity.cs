using System;
using System.Collections.Generic;
using GarmeFen.Core.Security;

namespace ObmeDor.UI.ActivityLogging
{
    /// <summary>
    /// Base of the modeller's logged activities: each instance gets its own id; the user, name and
    /// details come from the activity. Telemetry gets the same details unless the activity says otherwise.
    /// </summary>
    public abstract class Activity : IActivity
    {
        public Guid Id { get; } = Guid.NewGuid();

        public abstract User User { get; }

        public abstract string Name { get; }

        public abstract IReadOnlyList<IActivityDetail> Details { get; }

        public virtual IReadOnlyList<IActivityDetail> DetailsForTelemetry => Details;
    }
}
