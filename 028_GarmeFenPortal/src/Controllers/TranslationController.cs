/*
 * Web endpoints for viewing, editing, exporting and importing resource translations, and for
 * fetching a translation-service token. Per-resource endpoints build a TranslationModel, apply
 * JSON updates, and export one XML file for one language from resources that share a root folder.
 * They also import an uploaded XML file and then return the refreshed model. System-resource
 * endpoints export a zip holding one XML file per supported content culture, and import either a
 * single XML file or a zip of such files. Import and token failures are logged.
 * LocalizedExceptions are rethrown unchanged; other exceptions are replaced with a localized
 * import message or a TranslationServiceTokenException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;
using Ionic.Zip;
using ZipFile = Ionic.Zip.ZipFile;
using Serilog;
using Pelvazo.Attributes;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Localization.ResourceLocalization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Models.ResourceTranslation;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.JsonSerialization;
using Pelvazo.Serialization;
using Pelvazo.Text;
using Pelvazo.Text.Xml;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers
{
    [TypeScriptService]
    public class TranslationController : Controller
    {
        private readonly IDownloadNotifier _downloadNotifier;
        private readonly IResourceSetLocalizationProvider _resourceSetLocalizationProvider;
        private readonly IResourceSetLocalizationExporter _resourceSetLocalizationExporter;
        private readonly ISharedRootPathProvider _sharedRootPathProvider;
        private readonly IResourcePathFactory _resourcePathFactory;
        private readonly IResourceSetLocalizationImporter _resourceSetLocalizationImporter;
        private readonly ISystemResourceLocalizationImporter _systemResourceLocalizationImporter;
        private readonly ILogger _logger;
        private readonly ISystemContentInfoProvider _systemContentInfoProvider;
        private readonly ITranslationServiceTokenProvider _translationServiceTokenProvider;
        private readonly ITranslatableResourcesProvider _translatableResourcesProvider;
        private readonly ITranslationModelBuilder _translationModelBuilder;
        private readonly IResourceTranslationUpdater _resourceTranslationUpdater;
        private readonly IEmbeddedResourceXmlWriter _embeddedResourceXmlWriter;
        private readonly IBlobFactory _blobFactory;

        public TranslationController(
            IDownloadNotifier downloadNotifier,
            IResourceSetLocalizationProvider resourceSetLocalizationProvider,
            IResourceSetLocalizationExporter resourceSetLocalizationExporter,
            ISharedRootPathProvider sharedRootPathProvider,
            IResourceSetLocalizationImporter resourceSetLocalizationImporter,
            ILogger logger,
            IResourcePathFactory resourcePathFactory,
            ISystemResourceLocalizationImporter systemResourceLocalizationImporter,
            ISystemContentInfoProvider systemContentInfoProvider,
            IResourceSetLocalizationCleaner resourceSetLocalizationCleaner,
            ITranslationServiceTokenProvider translationServiceTokenProvider,
            ITranslatableResourcesProvider translatableResourcesProvider,
            ITranslationModelBuilder translationModelBuilder,
            IResourceTranslationUpdater resourceTranslationUpdater,
            IEmbeddedResourceXmlWriter embeddedResourceXmlWriter,
            IBlobFactory blobFactory)
        {
            _downloadNotifier = downloadNotifier;
            _resourceSetLocalizationProvider = resourceSetLocalizationProvider;
            _resourceSetLocalizationExporter = resourceSetLocalizationExporter;
            _sharedRootPathProvider = sharedRootPathProvider;
            _resourceSetLocalizationImporter = resourceSetLocalizationImporter;
            _logger = logger;
            _resourcePathFactory = resourcePathFactory;
            _systemResourceLocalizationImporter = systemResourceLocalizationImporter;
            _systemContentInfoProvider = systemContentInfoProvider;
            _translationServiceTokenProvider = translationServiceTokenProvider;
            _translatableResourcesProvider = translatableResourcesProvider;
            _translationModelBuilder = translationModelBuilder;
            _resourceTranslationUpdater = resourceTranslationUpdater;
            _embeddedResourceXmlWriter = embeddedResourceXmlWriter;
            _blobFactory = blobFactory;
        }

        /// <summary>
        /// Delegates entirely to the model builder. ImportResourceTranslations calls this to return
        /// the state after an import.
        /// </summary>
        public JsonNetResult<TranslationModel> GetTranslations(List<Guid> resourceIds)
        {
            var translationModel = _translationModelBuilder.BuildTranslationModel(resourceIds);
            return JsonNetResult.Create(translationModel);
        }

        /// <summary>
        /// The update arrives as a JSON string and is parsed before ApplyUpdate runs, so an
        /// exception during parsing means no update is applied at all.
        /// </summary>
        public void UpdateTranslations(string updateJson)
        {
            var updates = updateJson.PelvazoFromClientJson<UpdateTranslationsModel>();
            _resourceTranslationUpdater.ApplyUpdate(updates);
        }

        [HttpGet]
        public FileContentResult ExportResourceTranslations(IEnumerable<Guid> resourceIds, string language)
        {
            // get root path for selected resources
            var rootPath = _sharedRootPathProvider.GetRootPath(resourceIds);
            // An empty root path means the given IDs have no common root folder. The export is
            // then refused with a non-localized exception before any translations are read.
            if (rootPath.Equals(ResourcePath.Empty))
            {
                throw new ExportResourceTranslationFailedException("Provided resource IDs do not share the same root folder");
            }

            // get all translations
            var resourceLocalizations = _resourceSetLocalizationProvider.LocalizableItems(_translatableResourcesProvider.TranslatableResources(resourceIds), rootPath);

            // export

            // type culture argument to create filename with language code
            var fileName = "PelvazoResourceTranslation_" + language + ".xml";
            // The language code becomes part of the name, so the name is escaped before use as the
            // download filename. For example, language "de-DE" gives
            // "PelvazoResourceTranslation_de-DE.xml" before escaping.
            var escapedFileName = fileName.EscapeForWindowsFileName();

            // new CultureInfo(language) throws for a culture name .NET does not recognise. That
            // happens before the exporter runs and before completion is signalled.
            var fileContent = _resourceSetLocalizationExporter.Export(resourceLocalizations, new CultureInfo(language));

            // Completion is signalled just before the file result is returned. Unlike the system
            // export, this path calls Completed directly instead of going through NotifyAfter.
            _downloadNotifier.Completed();
            return File(fileContent, "application/octet-stream", escapedFileName);
        }

        public JsonNetResult<TranslationModel> ImportResourceTranslations(HttpPostedFileBase file, List<Guid> resourceIds)
        {
            try
            {
                // Steps run in order: file type check, XML deserialization, then import against
                // the given IDs. A failure at any step skips the later ones and goes to the catch
                // blocks below.
                _resourceSetLocalizationImporter.Import(DeserializeResourceLocalizationTable(XmlDataFromFile(file)), resourceIds.ToList());
            }
            catch (LocalizedException exception)
            {
                _logger.Warning(exception, "Failed to import resource translations");
                throw;
            }
            catch (Exception exception)
            {
                // Any non-localized exception is replaced by a plain Exception whose text is the
                // localized import error formatted with the original message. The original
                // exception is only logged.
                _logger.Warning(exception, "Failed to import resource translations");
                throw new Exception(
                    string.Format(
                        ResourceLocalizationText.Error_FailedToImportResourceTranslations,
                        exception.Message));
            }

            // Reached only after a successful import, and returns the translations as they now
            // stand.
            return GetTranslations(resourceIds);
        }

        [HttpGet]
        public FileStreamResult ExportSystemResourceTranslations()
        {
             // The whole export runs inside the notifier's NotifyAfter callback, and the file
             // result the callback builds is what the action returns.
             return _downloadNotifier.NotifyAfter(() =>
            {
                var translatableResources = _systemContentInfoProvider.GetSystemContentInfo().Select(info => info.Id);
                // System content is exported relative to the organization's fixed system content
                // root folder, not a root computed from the IDs.
                var rootPath = _resourcePathFactory.Create(Organization.SystemContentRootFolderGuid);
                // ToList materializes the localizable items once, so each language in the loop
                // below exports the same list.
                var localizationSets = _resourceSetLocalizationProvider.LocalizableItems(translatableResources, rootPath).ToList();

                using (var exportFiles = new ZipFile())
                {
                    // Adds one XML entry per supported content culture, each named with its
                    // language code in the same way as the single-resource export.
                    foreach (var language in ApplicationCultures.SupportedContentCultures)
                    {
                        // type culture argument to create filename with language code
                        var fileName = "PelvazoSystemResourceTranslations_" + language + ".xml";
                        var escapedFileName = fileName.EscapeForWindowsFileName();

                        var file = _resourceSetLocalizationExporter.Export(localizationSets, new CultureInfo(language));
                        exportFiles.AddEntry(escapedFileName, file);
                    }

                    // The memory stream is left undisposed because FileStreamResult reads it after
                    // the action returns. It is rewound so the response starts at its first byte.
                    var resultStream = new MemoryStream();
                    exportFiles.Save(resultStream);
                    resultStream.Seek(0, SeekOrigin.Begin);

                    return File(resultStream, "application/zip", "PelvazoSystemResourceTranslations.zip");
                }
            });
        }

        [PelvazoRouteAttribute(null, OrganizationRoute = true, AllowAnonymous = true)]
        [SystemAdministratorsOnly]
        public JsonNetResult<string> ImportSystemResourceTranslations(HttpPostedFileBase file)
        {
            try
            {
                // After the zip check the stream is rewound to the start, so reading the XML sees
                // the whole upload.
                if (!ZipFile.IsZipFile(file.InputStream, false))
                {
                    file.InputStream.Seek(0, SeekOrigin.Begin);
                    ImportSystemTranslations(file);
                }
                else
                {
                    // Zip uploads are read entry by entry and handed to the importer as one batch.
                    ImportZippedSystemTranslations(file);
                }
                return JsonNetResult.Create("System resource translations have been updated");
            }
            catch (LocalizedException exception)
            {
                _logger.Warning(exception, "Failed to import resource translations");
                throw;
            }
            catch (Exception exception)
            {
                _logger.Warning(exception, "Failed to import resource translations");
                throw new Exception(
                    string.Format(
                        ResourceLocalizationText.Error_FailedToImportResourceTranslations,
                        exception.Message));
            }
        }

        /// <summary>
        /// Localized exceptions, such as the key-not-set and quota-exceeded ones, pass through
        /// unchanged. Any other failure, such as a network or HTTP error, is wrapped in
        /// TranslationServiceTokenException.
        /// </summary>
        public async Task<JsonNetResult<string>> TranslationServiceToken(CancellationToken cancellationToken)
        {
            try
            {
                var token = await _translationServiceTokenProvider.GetToken(cancellationToken);
                return JsonNetResult.Create(token);
            }
            catch (LocalizedException exception)
            {
                _logger.Warning(exception, "Failed to obtain access token for translation service");
                throw;
            }
            catch (Exception exception)
            {
                _logger.Warning(exception, "Failed to obtain access token for translation service");
                throw new TranslationServiceTokenException(exception);
            }
        }

        private void ImportSystemTranslations(HttpPostedFileBase file)
        {
            // A single file yields one table. ToEnumerable().ToList() turns it into a one-element
            // list, giving the importer the same shape as a zip import.
            _systemResourceLocalizationImporter.Import(ReadTableFromStream(file.InputStream).ToEnumerable().ToList());
        }

        private void ImportZippedSystemTranslations(HttpPostedFileBase file)
        {
            using (var archive = new ZipArchive(file.InputStream))
            {
                // Each entry is read inside the Select, and ToList forces all reads while the
                // archive is still open. Deferring the query past the using block would read from
                // a disposed archive.
                var tables =
                    archive.Entries.Select(entry =>
                                               {
                                                   using (var stream = entry.Open())
                                                   {
                                                       return ReadTableFromStream(stream);
                                                   }
                                               })
                        .ToList();
                _systemResourceLocalizationImporter.Import(tables);
            }
        }

        /// <summary>
        /// Copies the whole stream into memory first, because deserialization takes a byte array.
        /// </summary>
        private static ResourceLocalizationTable ReadTableFromStream(Stream fileStream)
        {
            using (var data = new MemoryStream())
            {
                fileStream.CopyTo(data);
                return DeserializeResourceLocalizationTable(data.ToArray());
            }
        }

        private static ResourceLocalizationTable DeserializeResourceLocalizationTable(byte[] xmlData)
        {
            // A null result means the XML did not map to a table. It is turned into a localized
            // import failure here so that callers never receive null.
            var resourceLocalizationTable = XElementExtensions.DeserializeFromBytes(xmlData).Deserialize<ResourceLocalizationTable>();

            if (resourceLocalizationTable == null)
            {
                throw new ImportResourceTranslationFailedException("Failed to deserialize translation file", ResourceLocalizationText.Error_DeserializationFailure);
            }

            return resourceLocalizationTable;
        }

        private byte[] XmlDataFromFile(HttpPostedFileBase file)
        {
            // The blob factory classifies the upload, and anything other than an XmlBlob is
            // rejected as an invalid file type before any XML parsing.
            return (_blobFactory.CreateBlob(file) as XmlBlob
                    ?? throw new ImportResourceTranslationFailedException(
                        "Invalid translation file type",
                        ResourceLocalizationText.Error_DeserializationFailure)).BinaryData;
        }
    }

    /// <summary>
    /// Internal exception type. In this file it is thrown only when the resources lack a shared
    /// root folder.
    /// </summary>
    class ExportResourceTranslationFailedException : Exception
    {
        public ExportResourceTranslationFailedException(string message) : base(message)
        {
        }
    }
}
