/*
 * Holds licence report records in a list in memory. Every read and write runs under a lock on that
 * list, and reads return copies, so callers can enumerate them outside the lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Licensing;

namespace GarmeFen.Core.Licensing;

/// <summary>
/// The licence check records kept while the portal database is not ready yet; they move to SQL
/// when it is (SwitchingLicenseReportRepository).
/// </summary>
[SingleInstance(As = [typeof(IMemoryLicenseReportRepository)])]
public class MemoryLicenseReportRepository : IMemoryLicenseReportRepository
{
    /// <summary>
    /// The list is also the lock object, and it is never replaced, so every method locks the same
    /// instance.
    /// </summary>
    private readonly List<LicenseReportRecord> _records = new();

    public void Add(LicenseReportRecord reportRecord)
    {
        lock (_records)
            _records.Add(reportRecord);
    }

    public IEnumerable<LicenseReportRecord> LicenseReports(int dayRange)
    {
        // The cut-off is inclusive: with dayRange 7, a record stamped exactly seven days ago is
        // still returned.
        var since = DateTimeOffset.UtcNow.AddDays(-dayRange);
        lock (_records)
            return _records.Where(r => r.Timestamp >= since).ToList();
    }

    /// <summary>
    /// Removes at most batchSize records strictly older than the cut-off, taken in list order, and
    /// returns how many it removed. A caller can repeat the call until it returns 0. A batchSize of
    /// 0 removes nothing.
    /// </summary>
    public int DeleteOlderThan(int reportAgeDays, int batchSize)
    {
        var before = DateTimeOffset.UtcNow.AddDays(-reportAgeDays);
        lock (_records)
        {
            var old = _records.Where(r => r.Timestamp < before).Take(batchSize).ToList();
            old.ForEach(r => _records.Remove(r));
            return old.Count;
        }
    }

    public IEnumerable<LicenseReportRecord> All
    {
        get
        {
            lock (_records)
                return _records.ToList();
        }
    }

    public void Clear()
    {
        lock (_records)
            _records.Clear();
    }
}
