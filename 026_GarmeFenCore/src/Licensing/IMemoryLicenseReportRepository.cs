/*
 * Holds license report records: add, list by day range or all, clear, and delete records older
 * than an age in days, in batches.
 */
using System.Collections.Generic;
using GarmeFen.Licensing;

namespace GarmeFen.Core.Licensing;

public interface IMemoryLicenseReportRepository
{
    void Add(LicenseReportRecord reportRecord);
    IEnumerable<LicenseReportRecord> LicenseReports(int dayRange);
    int DeleteOlderThan(int reportAgeDays, int batchSize);
    IEnumerable<LicenseReportRecord> All { get; }
    void Clear();
}
