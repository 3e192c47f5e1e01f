/*
 * Streams diagnostics package items asynchronously in two ways: Legacy, which takes an optional
 * application log limit, and ErrorReport, which takes nothing.
 */
using System.Collections.Generic;
using GarmeFen.Core.Diagnostics;

namespace GarmeFen.Portal.Models.Diagnostics
{
    public interface IDiagnosticsPackageItemsProvider
    {
        IAsyncEnumerable<IDiagnosticsPackageItem> Legacy(int? applicationLogsLimit);
        IAsyncEnumerable<IDiagnosticsPackageItem> ErrorReport();
    }
}
