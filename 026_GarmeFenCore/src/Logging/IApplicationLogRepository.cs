/*
 * Reads application log records all at once, by recent days, by count or as a filtered page, and
 * deletes records older than an age in days in batches.
 */
using System;
using System.Collections.Generic;

namespace GarmeFen.Core.Logging;

public interface IApplicationLogRepository
{
    int DeleteOlderThan(int applicationLogAgeDays, int batchSize);
    IEnumerable<ApplicationLogRecord> All();
    IEnumerable<ApplicationLogRecord> LastDays(int days);
    IEnumerable<ApplicationLogRecord> MostRecent(int records);
    IEnumerable<ApplicationLogRecord> Query(DateTime latestTime, Serilog.Events.LogEventLevel minimumLevel, string filter, int start, int count);
}
