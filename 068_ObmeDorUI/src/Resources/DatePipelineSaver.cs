/*
 * Saves the view state's date pipeline resource as an amended system save. It does nothing when
 * the view has no date pipeline.
 */
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Resources
{
    public class DatePipelineSaver
    {
        private readonly IModelResourceViewState viewState;
        private readonly IResourceRepository resourceSaver;

        public DatePipelineSaver(IModelResourceViewState viewState, IResourceRepository resourceSaver)
        {
            this.viewState = viewState;
            this.resourceSaver = resourceSaver;
        }

        public void SaveDatePipeline()
        {
            // The view state factory leaves this null when the date pipeline feature is off or no
            // date-settings pipeline exists.
            if (viewState.DatePipelineResource != null)
            {
                resourceSaver.SystemSave(viewState.DatePipelineResource, ResourceRevision.Amend);
            }
        }
    }
}
