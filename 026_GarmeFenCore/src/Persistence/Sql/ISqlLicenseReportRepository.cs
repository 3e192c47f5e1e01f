/*
 * Stores LicenseReportRecord entries, lists those within a day range, and deletes reports older
 * than a day count, batch by batch.
 */
using System.Collections.Generic;
using GarmeFen.Licensing;

namespace GarmeFen.Core.Persistence.Sql
{
    public interface ISqlLicenseReportRepository
    {
        void Add(LicenseReportRecord reportRecord);
        IEnumerable<LicenseReportRecord> LicenseReports(int dayRange);
        int DeleteOlderThan(int reportAgeDays, int batchSize);
    }
}
