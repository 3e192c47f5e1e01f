/*
 * Narrows the generic diagnostics package item provider to application log records, with a Get
 * that takes an optional log limit.
 */
using System.Collections.Generic;
using GarmeFen.Core.Diagnostics;
using GarmeFen.Core.Logging;

namespace GarmeFen.Portal.Models.Diagnostics
{
    public interface ILogRecordsProvider : IDiagnosticsPackageItemProvider<IEnumerable<ApplicationLogRecord>>
    {
        /// <summary>
        /// Because this Get is declared with new, a call made through the base interface type binds
        /// to the base declaration, not to this one.
        /// </summary>
        new IDiagnosticsPackageItem<IEnumerable<ApplicationLogRecord>> Get(int? applicationLogsLimit);
    }
}
