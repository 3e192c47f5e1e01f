/*
 * Stores license report records in memory until persistence is ready, then switches to SQL. It is
 * fed by startup status notifications. Each repository call goes to whichever store _memoryOrSql
 * names. When status first reaches PersistenceUpgraded or later, buffered memory records are
 * copied to SQL, memory is cleared and the target flips to Sql. Falling back below that status
 * flips the target back to Memory.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using GarmeFen.Core.Initialization;
using GarmeFen.Core.Licensing;
using GarmeFen.Core.Persistence.Sql;
using GarmeFen.Licensing;

namespace GarmeFen.Portal.Helpers
{
    [SingleInstance(As = new[] { typeof(ILicenseReportRepository), typeof(IAppStartupStatusObserver) })]
    public class SwitchingLicenseReportRepository : ILicenseReportRepository, IAppStartupStatusObserver
    {
        public SwitchingLicenseReportRepository(IMemoryLicenseReportRepository memoryRepository, ISqlLicenseReportRepository sqlRepository)
        {
            _memoryLicenseReportRepository = memoryRepository;
            _sqlLicenseReportRepository = sqlRepository;
        }

        public void Add(LicenseReportRecord reportRecord)
        {
            // The default branch can only be reached by an enum value outside the two declared
            // members.
            switch (_memoryOrSql)
            {
                case MemoryOrSql.Memory:
                    _memoryLicenseReportRepository.Add(reportRecord);
                    break;
                case MemoryOrSql.Sql:
                    _sqlLicenseReportRepository.Add(reportRecord);
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        // Reads come only from the current store, so while on Memory any SQL records are not
        // returned, and the reverse.
        public IEnumerable<LicenseReportRecord> LicenseReports(int dayRange)
        {
            switch (_memoryOrSql)
            {
                case MemoryOrSql.Memory:
                    return _memoryLicenseReportRepository.LicenseReports(dayRange);
                case MemoryOrSql.Sql:
                    return _sqlLicenseReportRepository.LicenseReports(dayRange);
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        public int DeleteOlderThan(int reportAgeDays, int batchSize)
        {
            switch (_memoryOrSql)
            {
                case MemoryOrSql.Memory:
                    return _memoryLicenseReportRepository.DeleteOlderThan(reportAgeDays, batchSize);
                case MemoryOrSql.Sql:
                    return _sqlLicenseReportRepository.DeleteOlderThan(reportAgeDays, batchSize);
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        // Example: the first status at or above PersistenceUpgraded, while _persistenceReady is
        // false, moves the records and sets Sql. A repeat of such a status finds _persistenceReady
        // true and copies nothing again.
        public void OnNext(InitializationStatus status)
        {
            if (TransitioningToPersistenceReady(status))
            {
                // Copying happens before Clear, so records are only dropped from memory after each
                // Add to SQL has returned.
                _memoryLicenseReportRepository.All.ForEach(record => _sqlLicenseReportRepository.Add(record));
                _memoryLicenseReportRepository.Clear();
                _memoryOrSql = MemoryOrSql.Sql;
            }
            else if (TransitioningToPersistenceNotReady(status))
            {
                // Only the target changes here; SQL records are not moved back into memory.
                _memoryOrSql = MemoryOrSql.Memory;
            }

            // Updated after the transition checks so they compare against the previous status, not
            // the current one.
            _persistenceReady = status >= InitializationStatus.PersistenceUpgraded;
        }

        bool TransitioningToPersistenceReady(InitializationStatus status)
        {
            // Equivalent to status at or above PersistenceUpgraded while the previous status was
            // below it.
            return !_persistenceReady && !(status < InitializationStatus.PersistenceUpgraded);
        }

        bool TransitioningToPersistenceNotReady(InitializationStatus status)
        {
            return _persistenceReady && status < InitializationStatus.PersistenceUpgraded;
        }

        enum MemoryOrSql
        {
            Memory,
            Sql
        }

        IMemoryLicenseReportRepository _memoryLicenseReportRepository;
        ISqlLicenseReportRepository _sqlLicenseReportRepository;
        bool _persistenceReady;
        MemoryOrSql _memoryOrSql = MemoryOrSql.Memory;
    }
}
