/*
 * A pipeline stage that passes the import's destination parent and parsed resource set to the
 * clipboard service, which excludes resources invalid for that destination.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.ImportExport;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports
{
    public class RemoveInvalidResourcesForDestination : IImportPipelineStage
    {
        private readonly IClipboardService _clipboard;

        public RemoveInvalidResourcesForDestination(IClipboardService clipboard)
        {
            _clipboard = clipboard;
        }

        public void Go(IImportPipeline pipeline)
        {
            _clipboard.ExcludeInvalidResourcesForDestination(pipeline.Import.Parent, pipeline.DisconnectedResourceSet);
        }
    }
}
