/*
 * Creates a whole import pipeline for an Import, and single pipeline stages for an ImportStage.
 */
using GarmeFen.Resources.ImportExport;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports
{
    public interface IImportPipelineFactory
    {
        IImportPipeline Create(Import import);
        IImportPipelineStage CreateStage(ImportStage stage);
    }
}
