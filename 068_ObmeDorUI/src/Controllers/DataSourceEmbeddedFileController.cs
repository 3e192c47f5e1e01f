/*
 * Serves the single stored file attached to one data source. Upload replaces the file through the
 * stored-file manager, delete removes it, and download reads it back as a file response. The data
 * source comes in through the constructor and is held in a field, so every action works on that
 * one resource. Only the stored-file manager touches the file itself.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using Serilog;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources.Blobs;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    [Lock(LockType = LockType.ResourceEdit)]
    [ResourceController]
    [TypeScriptService]
    public class DataSourceEmbeddedFileController : Controller
    {
        private readonly DataSourceStoredFileManager _storedFileManager;
        private readonly IDownloadNotifier _downloadNotifier;
        private readonly ILogger _logger;

        public DataSourceEmbeddedFileController(
            DataSourceResource dataSource,
            DataSourceStoredFileManager storedFileManager,
            IDownloadNotifier downloadNotifier,
            ILogger logger)
        {
            _dataSource = dataSource;
            _storedFileManager = storedFileManager;
            _downloadNotifier = downloadNotifier;
            _logger = logger;
        }

        [HttpPost]
        public async Task<HttpStatusCodeResult> UploadFile(HttpPostedFileBase file)
        {
            try
            {
                // Storage calls are given CancellationToken.None, so a dropped request does not
                // cancel them.
                await _storedFileManager.SetFile(_dataSource, new HttpFile(file), CancellationToken.None);
                return new HttpStatusCodeResult(HttpStatusCode.OK);
            }
            catch (UnsupportedChildBlobTypeException exception)
            {
                // Only an unsupported blob type becomes a status code: it is logged as a warning
                // and returned as 415. Any other exception from SetFile leaves the action.
                _logger.Warning(exception, "Failed to upload data source file");
                return new HttpStatusCodeResult(HttpStatusCode.UnsupportedMediaType);
            }
        }

        public async Task DeleteFile()
        {
            await _storedFileManager.RemoveFile(_dataSource, CancellationToken.None);
        }

        [HttpGet]
        [Lock(LockType = LockType.ResourceSecurity)]
        public FileResult DownloadFile()
        {
            var file = _downloadNotifier.NotifyAfter(() =>
            {
                // The lookup and the missing-file check run inside the delegate passed to
                // NotifyAfter. A null file becomes EmbeddedFileNotFoundException naming the data
                // source, rather than a null dereference at BinaryData below.
                var file = _storedFileManager.GetFile(_dataSource);
                if (file == null)
                {
                    throw new EmbeddedFileNotFoundException(_dataSource);
                }

                return file;
            });

            return File(file.BinaryData, file.MimeType, file.OriginalFileName);
        }

        private readonly DataSourceResource _dataSource;
    }

    public class EmbeddedFileNotFoundException : Exception
    {
        public EmbeddedFileNotFoundException(DataSourceResource dataSource)
            : base($"Embedded file cannot be found for data source {dataSource.Name}")
        {
        }
    }
}
