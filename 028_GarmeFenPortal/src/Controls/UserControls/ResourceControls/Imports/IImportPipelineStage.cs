/*
 * One step of an import pipeline, run by calling Go with its pipeline.
 */
namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports
{
    public interface IImportPipelineStage
    {
        void Go(IImportPipeline pipeline);
    }
}
