/*
 * Trial-import stage that asks the import service to try placing the disconnected resource set
 * into the import's parent folder. A failed insertion becomes a typed ImportException. A
 * successful but empty result becomes a critical NoResources error. Otherwise the imported
 * references are stored in pipeline.Resources for the later stages.
 */
using System;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls.UserControls.ModalPopups;
using GarmeFen.Core.Security;
using GarmeFen.Core.Localization;
using Pelvazo.Text;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports
{
    public class TryImport : IImportPipelineStage
    {
        IImportExport importExport;

        public TryImport(IImportExport importExport)
        {
            this.importExport = importExport;
        }

        public void Go(IImportPipeline pipeline)
        {
            TryImportResult result = PerformTryImport(pipeline);

            if (result.InsertionResult != InsertionResult.Successful)
            {
                // BuildImportFailedResponse throws from inside each case, so the exception it
                // raises is the one that leaves Go.
                throw BuildImportFailedResponse(result.InsertionResult, pipeline);
            }

            if (result.ImportedResources.None())
            {
                throw new CriticalImportException(ImportErrorType.NoResources, ImportText.Message_NoResources);
            }

            pipeline.Resources = result.ImportedResources;
        }

        private static ImportException BuildImportFailedResponse(InsertionResult insertionResult, IImportPipeline pipeline)
        {
            switch (insertionResult)
            {
                case InsertionResult.DestinationIsSystemContent:
                    throw new CriticalImportException(ImportErrorType.DestinationIsSystemContent, ModalPopupText.MessageText_CannotOverwriteSystemContent);

                case InsertionResult.DestinationIsReadOnlyContent:
                    throw new CriticalImportException(ImportErrorType.DestinationIsReadOnlyContent, ModalPopupText.MessageText_CannotOverwriteReadOnlyContent);

                // A name clash becomes a ConflictImportException built from the properties of each
                // resource in the set that conflicts with the destination.
                case InsertionResult.ResourcesExistWithSameName:
                    throw BuildResourceConflictResponse(pipeline);

                case InsertionResult.NoRequiredPermissions:
                    // The localized names of these two rights, joined by a comma and a space, fill
                    // the message's format placeholder.
                    Enum[] adminResourceRights = { OrganizationPermissionAction.ViewResourceManager, ResourcePermissionAction.ConnectorTryImport };
                    throw new CriticalImportException(ImportErrorType.NoRequiredPermissions, ModalPopupText.MessageText_NoRequiredImportPermissions.FormatWith(adminResourceRights.Select(p => p.GetLocalized()).Join(", ")));
                    
                // Any value not listed above, including Successful, lands here; Go calls this only
                // after ruling out Successful.
                default:
                    throw new System.InvalidOperationException("Trying to fail a successful import");
            }
        }

        private static ConflictImportException BuildResourceConflictResponse(IImportPipeline pipeline)
        {
            var confilctingResourcePropertiesList = ResourceCollectionOperations.GetConflicts(pipeline.DisconnectedResourceSet, pipeline.Import.Parent).Select(r => r.Properties).ToList();

            return ConflictImportException.Build(confilctingResourcePropertiesList, pipeline.Import.Parent);
        }

        /// <summary>
        /// Virtual so a subclass can supply the trial result; the cast requires the import's parent
        /// to be a Folder.
        /// </summary>
        protected virtual TryImportResult PerformTryImport(IImportPipeline pipeline)
        {
            return importExport.TryImport(pipeline.DisconnectedResourceSet, (Folder)pipeline.Import.Parent);
        }
    }
}
