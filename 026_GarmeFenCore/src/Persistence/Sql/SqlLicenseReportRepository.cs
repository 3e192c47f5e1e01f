/*
 * Stores and reads licence check records in dbo.LicenseReport, and each method opens its own data
 * context from ZentaRelConnector and disposes it when the call returns. Add inserts one row.
 * LicenseReports returns the rows of the last dayRange days, oldest first. DeleteOlderThan removes
 * a capped batch of older rows and returns how many went, so a caller can repeat it until the
 * count drops below batchSize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Licensing;

namespace GarmeFen.Core.Persistence.Sql
{
    /// <summary>
    /// The licence check records in the portal database (dbo.LicenseReport), once persistence is
    /// ready (SwitchingLicenseReportRepository). Values go in as command parameters.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ISqlLicenseReportRepository) })]
    public class SqlLicenseReportRepository : ISqlLicenseReportRepository
    {
        // The {0}, {1} slots are command parameters filled from the ExecuteCommand arguments in
        // order, not string formatting.
        private const string InsertSql = "INSERT INTO [dbo].[LicenseReport] ([Timestamp], [IsLicensed]) VALUES ({0}, {1})";
        private const string SelectSql = "SELECT [Timestamp], [IsLicensed] FROM [dbo].[LicenseReport] WHERE [Timestamp] >= {0} ORDER BY [Timestamp]";
        // TOP caps each call: batchSize 500 and reportAgeDays 30 delete at most 500 rows stamped
        // before now minus 30 days.
        private const string DeleteSql = "DELETE TOP ({0}) FROM [dbo].[LicenseReport] WHERE [Timestamp] < {1}";

        private readonly ZentaRelConnector _zentaRelConnector;

        public SqlLicenseReportRepository(ZentaRelConnector zentaRelConnector)
        {
            _zentaRelConnector = zentaRelConnector;
        }

        public void Add(LicenseReportRecord reportRecord)
        {
            using var context = _zentaRelConnector.FetchContext();
            context.ExecuteCommand(InsertSql, reportRecord.Timestamp, reportRecord.IsLicensed);
        }

        public IEnumerable<LicenseReportRecord> LicenseReports(int dayRange)
        {
            using var context = _zentaRelConnector.FetchContext();
            // The cut-off is inclusive (>=), so dayRange 7 keeps rows from exactly seven days ago.
            // ToList reads every row while the context is still open, before the using disposes
            // it.
            return context.ExecuteQuery<LicenseReportRecord>(SelectSql, DateTimeOffset.UtcNow.AddDays(-dayRange)).ToList();
        }

        public int DeleteOlderThan(int reportAgeDays, int batchSize)
        {
            using var context = _zentaRelConnector.FetchContext();
            return context.ExecuteCommand(DeleteSql, batchSize, DateTimeOffset.UtcNow.AddDays(-reportAgeDays));
        }
    }
}
