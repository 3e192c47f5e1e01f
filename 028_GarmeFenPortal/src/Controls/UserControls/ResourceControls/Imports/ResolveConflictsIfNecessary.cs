/*
 * Conflict-resolution stage that does nothing unless a ConflictResolution has been chosen. It then
 * uses the pipeline's resources as they are, or, if none are set, runs a real import with that
 * resolution into the import's parent folder. A null or empty result ends the import with a
 * critical NoResourcesAfterConflict error.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports
{
    public class ResolveConflictsIfNecessary : IImportPipelineStage
    {
        IImportExport importExport;

        public ResolveConflictsIfNecessary(IImportExport importExport)
        {
            this.importExport = importExport;
        }

        public void Go(IImportPipeline pipeline)
        {
            if (!pipeline.ConflictResolution.HasValue)
            {
                return;
            }

            IEnumerable<IResourceReference> importedResources = pipeline.Resources ?? PerformImport(pipeline);

            if (importedResources == null || importedResources.None())
            {
                throw new CriticalImportException(ImportErrorType.NoResourcesAfterConflict, ImportText.Message_NoResourcesAfterConflicts);
            }

            pipeline.Resources = importedResources;
        }

        protected virtual IEnumerable<IResourceReference> PerformImport(IImportPipeline pipeline)
        {
            // The import's parent must be a Folder, or the cast throws InvalidCastException.
            return importExport.Import(pipeline.DisconnectedResourceSet, (Folder)pipeline.Import.Parent, pipeline.ConflictResolution.Value).ImportedResources;
        }
    }
}
