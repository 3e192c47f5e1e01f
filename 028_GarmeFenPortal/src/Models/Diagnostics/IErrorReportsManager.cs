/*
 * Handles error reports keyed by a Guid: uploaded client files are cached under that id, and
 * SaveErrorReport takes the same id with open resource view state keys, an upload error text and a
 * cancellation token, returning a string.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace GarmeFen.Portal.Models.Diagnostics
{
    public interface IErrorReportsManager
    {
        void CacheUploadedClientFiles(Guid errorReportId, IEnumerable<HttpPostedFileBase> files);
        Task<string> SaveErrorReport(Guid errorReportId, IEnumerable<string> openResourcesViewStateKeys, string uploadError, CancellationToken cancellationToken);
    }
}
