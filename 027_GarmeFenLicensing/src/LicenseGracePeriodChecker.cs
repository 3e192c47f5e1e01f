using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GalveDor.Core.Licensing;
using GarmeFen.Licensing.LicenseProvider;
using Pelvazo.Time;

namespace GarmeFen.Licensing
{
    public interface ILicenseGracePeriodChecker
    {
        /// <summary>
        /// Whether the days without a valid licence, within the grace period's counted days, are
        /// still fewer than its grace days.
        /// </summary>
        bool InGrace(IGracePeriod gracePeriod);

        /// <summary>
        /// Grace days left for the licence, never below zero.
        /// </summary>
        int GraceDaysRemaining(ILicenseWrapper licenseWrapper, LicenseInfo licenseInfo);
    }

    /// <summary>
    /// Counts the days on which the licence reports recorded an unlicensed check.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ILicenseGracePeriodChecker) })]
    public class LicenseGracePeriodChecker : ILicenseGracePeriodChecker
    {
        private readonly ILicenseReportRepository _licenseReportRepository;
        private readonly IClock _clock;

        public LicenseGracePeriodChecker(ILicenseReportRepository licenseReportRepository, IClock clock)
        {
            _licenseReportRepository = licenseReportRepository;
            _clock = clock;
        }

        public bool InGrace(IGracePeriod gracePeriod)
        {
            return UnlicensedDays(gracePeriod) < gracePeriod.NumberOfDaysGrace;
        }

        public int GraceDaysRemaining(ILicenseWrapper licenseWrapper, LicenseInfo licenseInfo)
        {
            var gracePeriod = licenseWrapper.GracePeriod;
            return Math.Max(0, gracePeriod.NumberOfDaysGrace - UnlicensedDays(gracePeriod));
        }

        private int UnlicensedDays(IGracePeriod gracePeriod)
        {
            if (gracePeriod.PreviousDaysCounted <= 0)
                return 0;

            // A forever grace period counts back further than the calendar goes; it starts at its
            // first day then.
            var today = _clock.UtcNow.Date;
            var since = today.AddDays(-Math.Min(gracePeriod.PreviousDaysCounted, (today - DateTime.MinValue).Days));
            return _licenseReportRepository.LicenseReports(gracePeriod.PreviousDaysCounted)
                .Where(report => !report.IsLicensed && report.Timestamp.UtcDateTime >= since)
                .Select(report => report.Timestamp.UtcDateTime.Date)
                .Distinct()
                .Count();
        }
    }

    /// <summary>
    /// Where the outcome of each licence check is recorded.
    /// </summary>
    public interface ILicenseReportRepository
    {
        void Add(LicenseReportRecord reportRecord);

        /// <summary>
        /// The records of the last dayRange days.
        /// </summary>
        IEnumerable<LicenseReportRecord> LicenseReports(int dayRange);

        int DeleteOlderThan(int reportAgeDays, int batchSize);
    }

    /// <summary>
    /// One recorded licence check.
    /// </summary>
    public class LicenseReportRecord
    {
        public DateTimeOffset Timestamp { get; set; }

        public bool IsLicensed { get; set; }
    }
}
