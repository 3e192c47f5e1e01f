using System;
using System.Diagnostics;

namespace Pelvazo.ActivityLogging
{
    /// <summary>Starts the timing of records; each activity logs its record through the logger when it is disposed.</summary>
    public class TimedActivityFactory
    {
        private readonly IActivityLogger _logger;

        public TimedActivityFactory(IActivityLogger logger)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public ITimedActivity Start(TimedActivityRecord record) => new TimedActivity(record, _logger);
    }

    /// <summary>
    /// Times one record: the start time is set when it is made; disposing it (once) sets the end time and the
    /// duration and logs the record.
    /// </summary>
    public sealed class TimedActivity : ITimedActivity
    {
        private readonly IActivityLogger _logger;
        private readonly Stopwatch _stopwatch;
        private bool _ended;

        public TimedActivity(TimedActivityRecord record, IActivityLogger logger)
        {
            Record = record ?? throw new ArgumentNullException(nameof(record));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            Record.StartTime = DateTimeOffset.Now;
            _stopwatch = Stopwatch.StartNew();
        }

        public TimedActivityRecord Record { get; }

        public void Dispose()
        {
            if (_ended) return;
            _ended = true;
            _stopwatch.Stop();
            Record.EndTime = Record.StartTime + _stopwatch.Elapsed;
            Record.Duration = _stopwatch.Elapsed.TotalMilliseconds;
            _logger.Log(Record);
        }
    }

    /// <summary>An activity that logs nothing, for when activity logging is off.</summary>
    public sealed class NullTimedActivity : ITimedActivity
    {
        public TimedActivityRecord Record { get; } = new TimedActivityRecord();

        public void Dispose()
        {
        }
    }

    /// <summary>Starts activities whose records the registered setters fill in (user, session, request, machine).</summary>
    public class TimedActivityLogger : ITimedActivityLogger
    {
        private readonly System.Collections.Generic.IEnumerable<IActivityLogInfoSetter> _infoSetters;
        private readonly TimedActivityFactory _factory;

        public TimedActivityLogger(System.Collections.Generic.IEnumerable<IActivityLogInfoSetter> infoSetters, TimedActivityFactory factory)
        {
            _infoSetters = infoSetters ?? throw new ArgumentNullException(nameof(infoSetters));
            _factory = factory ?? throw new ArgumentNullException(nameof(factory));
        }

        public ITimedActivity StartLog(string task, string details)
        {
            var record = new TimedActivityRecord { Task = task, Details = details };
            foreach (var setter in _infoSetters)
                setter.Set(record);
            return _factory.Start(record);
        }
    }
}
