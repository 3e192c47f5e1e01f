/*
 * Saves the simple model view's writable resources as amended system saves: either just the loaded
 * data sources, or the data sources followed by the model.
 */
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;

namespace ObmeDor.UI.Resources
{
    public class OldSimpleModelViewSaver
    {
        private readonly IModelResourceViewState viewState;
        private readonly IResourceRepository resourceSaver;

        public OldSimpleModelViewSaver(IModelResourceViewState viewState, IResourceRepository resourceSaver)
        {
            this.viewState = viewState;
            this.resourceSaver = resourceSaver;
        }

        public void SaveDataSources()
        {
            viewState.DataSourceResources.ForEach(resource => resourceSaver.SystemSave(resource, ResourceRevision.Amend));
        }

        public void SaveModelAndDataSources()
        {
            // The data sources are saved first. If one of those saves throws, the model itself is
            // not saved.
            SaveDataSources();
            resourceSaver.SystemSave(viewState.Resource, ResourceRevision.Amend);
        }
    }
}
