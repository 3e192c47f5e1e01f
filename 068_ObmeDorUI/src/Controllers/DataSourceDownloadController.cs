/*
 * Streams a file from the installed package of the configured data source back to the browser as a
 * download. The package's install path is resolved first, then the requested name is joined under
 * its Files folder and the file is loaded from disk.
 */
using Pelvazo.Web.Core.Api.Controllers;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using Pelvazo.Attributes;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSource.DataSourceProcess;
using ObmeDor.UI.Helper;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Content;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers {
    [ResourceController]
    [TypeScriptService]
    [Lock]
    public class DataSourceDownloadController : Controller {
        readonly IConfiguredDataSource _dataSource;
        readonly ILatestDataSourcePackageProvider _dataSourcePackageProvider;
        readonly IFileContentLoader _contentLoader;
        
        public DataSourceDownloadController(IConfiguredDataSource dataSource, ILatestDataSourcePackageProvider dataSourcePackageProvider, IFileContentLoader contentLoader) {
            _dataSource = dataSource;
            _dataSourcePackageProvider = dataSourcePackageProvider;
            _contentLoader = contentLoader;
        }

        [HttpGet]
        [Download()]
        public async Task<ActionResult> DownloadFile(string filename) {
            // Looks up where the data source's package is installed; the lookup cannot be
            // cancelled because CancellationToken.None is passed.
            string? basePath = (string)await _dataSourcePackageProvider.GetInstalledPackage(_dataSource.PackageId, CancellationToken.None);
            RestrictedPathCombiner filePathCombiner = new RestrictedPathCombiner(Path.Combine(basePath, "Files"));
            string filePath = filePathCombiner.Combine(filename);
            FileContent? content = _contentLoader.FromDisk(filePath);
            // A file the loader doesn't return gives a 404 response rather than an exception.
            if (content == null) return HttpNotFound();
            // The download name is the filename as the client sent it, not the combined disk path.
            return new FileStreamResult(content.CreateStream(), content.ContentType) { FileDownloadName = filename };
        }
    }
}
