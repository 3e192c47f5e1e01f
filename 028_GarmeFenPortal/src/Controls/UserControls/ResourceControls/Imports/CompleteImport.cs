/*
 * Final stage: appends the pipeline's resource references to the import's reference list, then
 * sets Resources and DisconnectedResourceSet to null on the pipeline.
 */
using System.Collections.Generic;
using GarmeFen.Core;
using GarmeFen.Core.Security;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports
{
    public class CompleteImport : IImportPipelineStage
    {
        public void Go(IImportPipeline pipeline)
        {
            ((List<IResourceReference>)pipeline.Import.ImportReferences).AddRange(pipeline.Resources);

            pipeline.Resources = null;
            pipeline.DisconnectedResourceSet = null;
        }
    }
}
