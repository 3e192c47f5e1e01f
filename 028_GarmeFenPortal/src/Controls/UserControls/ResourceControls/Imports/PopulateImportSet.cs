/*
 * The pipeline stage that parses the uploaded import data into an import set. It stores the
 * disconnected resource set and invalid resources on the pipeline for later stages. Known parse,
 * version and lookup failures become CriticalImportException with a specific error type. Other
 * exceptions pass through unchanged.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Xml;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.ImportExport;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controls.UserControls.ModalPopups;
using GarmeFen.Resources.ImportExport;
using Pelvazo.Utilities;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports
{
    public class PopulateImportSet : IImportPipelineStage
    {
        private readonly GarmeFen.Core.IHelpUrlGenerator _helpUrlRedirectServiceUrl;
        private readonly IImportSetFactory _importSetFactory;

        public PopulateImportSet(GarmeFen.Core.IHelpUrlGenerator helpUrlRedirectServiceUrl, IImportSetFactory importSetFactory)
        {
            _helpUrlRedirectServiceUrl = helpUrlRedirectServiceUrl;
            _importSetFactory = importSetFactory;
        }

        public void Go(IImportPipeline pipeline)
        {
            // The catch filters are tried in order. XML, incompatibility and signature errors mean
            // a corrupt file. An AggregateException with any version-too-old mismatch means
            // resources too old, and its message includes the support link.
            // InvalidOperationException is classified by its inner exception.
            try
            {
                var importSet = CreateImportSet(pipeline.Import.Data);
                pipeline.DisconnectedResourceSet = importSet.DisconnectedResourceSet;
                pipeline.InvalidResources = importSet.InvalidResources;
            }
            catch (Exception ex) when (ex is XmlException || ex is IncompatibleResourceException || ex is InvalidXmlSignatureException)
            {
                throw new CriticalImportException(ImportErrorType.FileCorrupt, ImportText.Message_FileCorrupt, ex);
            }
            catch (Exception ex) when (ex.IfIs((AggregateException ae) => ae.InnerExceptions.OfType<ResourceVersionMismatchException>().Any(e => e.ComparisonType == ResourceVersionComparison.VersionTooOld)))
            {
                throw new CriticalImportException(ImportErrorType.ResourcesTooOld, string.Format(ImportText.Message_SomeResourcesAreTooOld, SupportLink), ex);
            }
            catch (Exception ex) when (ex is InvalidOperationException)
            {
                throw BuildImportSetFailed(ex);
            }
        }

        private string SupportLink => _helpUrlRedirectServiceUrl.Url("support-ticket");

        private static ImportException BuildImportSetFailed(Exception exc)
        {
            var sqlExc = exc.InnerException as SqlException;

            // A SqlException number of -2 maps to the SqlTimeout error. Anything else, including a
            // missing or different inner exception, maps to FileCorrupt.
            return sqlExc != null && sqlExc.Number == -2 ?
                new CriticalImportException(ImportErrorType.SqlTimeout, ImportText.Message_DBTimeout) :
                new CriticalImportException(ImportErrorType.FileCorrupt, ImportText.Message_FileCorrupt);
        }

        /// <summary>
        /// Virtual so a subclass can supply an import set without calling the factory.
        /// </summary>
        protected virtual ImportSet CreateImportSet(byte[] data)
        {
            return _importSetFactory.Create(data);
        }
    }
}
