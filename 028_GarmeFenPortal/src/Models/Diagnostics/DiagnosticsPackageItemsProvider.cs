using System.Collections.Generic;
using System.Threading;
using GarmeFen.Core.Diagnostics;

namespace GarmeFen.Portal.Models.Diagnostics
{
    /// <summary>
    /// The items of a diagnostics package: the session (Session.json) and the application log records
    /// (ApplicationLog.csv, up to the limit the package is asked for; an error report takes them all).
    /// </summary>
    public class DiagnosticsPackageItemsProvider : IDiagnosticsPackageItemsProvider
    {
        private readonly ISessionItemProvider _sessionItemProvider;
        private readonly ILogRecordsProvider _logRecordsProvider;

        public DiagnosticsPackageItemsProvider(ISessionItemProvider sessionItemProvider, ILogRecordsProvider logRecordsProvider)
        {
            _sessionItemProvider = sessionItemProvider;
            _logRecordsProvider = logRecordsProvider;
        }

        public async IAsyncEnumerable<IDiagnosticsPackageItem> Legacy(int? applicationLogsLimit)
        {
            yield return await _sessionItemProvider.Get(CancellationToken.None).ConfigureAwait(false);
            yield return _logRecordsProvider.Get(applicationLogsLimit);
        }

        public IAsyncEnumerable<IDiagnosticsPackageItem> ErrorReport() => Legacy(null);
    }
}
