using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Diagnostics;
using GarmeFen.Core.Logging;

namespace GarmeFen.Portal.Models.Diagnostics
{
    /// <summary>
    /// The diagnostics package's application log item (ApplicationLog.csv): the most recent records up to the limit,
    /// or every record without one.
    /// </summary>
    public class LogRecordsProvider : ILogRecordsProvider
    {
        private readonly IApplicationLogRepository _applicationLogRepository;

        public LogRecordsProvider(IApplicationLogRepository applicationLogRepository)
        {
            _applicationLogRepository = applicationLogRepository;
        }

        public IDiagnosticsPackageItem<IEnumerable<ApplicationLogRecord>> Get(int? applicationLogsLimit)
            => new CsvDiagnosticsPackageItem<ApplicationLogRecord>("ApplicationLog.csv",
                applicationLogsLimit.HasValue ? _applicationLogRepository.MostRecent(applicationLogsLimit.Value) : _applicationLogRepository.All());

        public Task<IDiagnosticsPackageItem<IEnumerable<ApplicationLogRecord>>> Get(CancellationToken cancellationToken)
            => Task.FromResult(Get(null));
    }
}
