using System;
using System.Collections.Generic;

namespace Pelvazo.ActivityLogging
{
    /// <summary>Fills in part of a new record, e.g. the user, the session or the request.</summary>
    public interface IActivityLogInfoSetter
    {
        void Set(TimedActivityRecord record);
    }

    /// <summary>Writes finished records to the activity log.</summary>
    public interface IActivityLogger
    {
        void Log(TimedActivityRecord timedActivityRecord);
    }

    /// <summary>Where the activity log is kept.</summary>
    public interface IActivityLogRepository
    {
        void Add(TimedActivityRecord timedActivityRecord);

        IEnumerable<TimedActivityRecord> All();

        /// <summary>Deletes at most <paramref name="batchSize"/> records older than the given number of days; returns how many it deleted.</summary>
        int DeleteOlderThan(int activityLogAgeDays, int batchSize);
    }

    /// <summary>An activity being timed: disposing it ends it and logs its record.</summary>
    public interface ITimedActivity : IDisposable
    {
        /// <summary>The record that is logged when the activity ends; details may be added to it until then.</summary>
        TimedActivityRecord Record { get; }
    }

    /// <summary>Starts timed activities.</summary>
    public interface ITimedActivityLogger
    {
        ITimedActivity StartLog(string task, string details);
    }
}
