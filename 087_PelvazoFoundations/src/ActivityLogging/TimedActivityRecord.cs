using System;

namespace Pelvazo.ActivityLogging
{
    /// <summary>One entry of the activity log: a task a user did, when, for how long, and where from.</summary>
    [Serializable]
    public class TimedActivityRecord
    {
        /// <summary>What was done, e.g. "Viewer/Report" or "Upgrade".</summary>
        public string Task { get; set; }

        /// <summary>Details of the task, as text.</summary>
        public string Details { get; set; }

        public DateTimeOffset StartTime { get; set; }

        public DateTimeOffset EndTime { get; set; }

        /// <summary>The time taken, in milliseconds.</summary>
        public double Duration { get; set; }

        public string UserName { get; set; }

        public string Session { get; set; }

        /// <summary>The id of the web request the task ran in.</summary>
        public string Request { get; set; }

        /// <summary>The request's path below the application's root.</summary>
        public string RequestPath { get; set; }

        /// <summary>The machine that served the request.</summary>
        public string WebServerName { get; set; }
    }
}
