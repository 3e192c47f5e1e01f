/*
 * Creates import view states, building a new cube-mapping provider and a new references provider
 * from the import each time. Create and CreateForStatePocket both lead to CreateViewState, and the
 * state pocket key is ignored. CreateViewState is public and returns the concrete ImportViewState
 * for callers that need its members.
 */
using GarmeFen.Portal.Controls.UserControls.ResourceControls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports;
using GarmeFen.Resources.ImportExport;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.ViewStates
{
    public class ImportViewStateFactory : IResourceViewStateFactory<Import>
    {
        private readonly IImportCubeMappingProviderFactory importCubeMappingProviderFactory;
        private readonly IImportReferencesProviderFactory importReferencesProviderFactory;

        public ImportViewStateFactory(IImportCubeMappingProviderFactory importCubeMappingProviderFactory, IImportReferencesProviderFactory importReferencesProviderFactory)
        {
            this.importCubeMappingProviderFactory = importCubeMappingProviderFactory;
            this.importReferencesProviderFactory = importReferencesProviderFactory;
        }

        public IResourceViewState Create(Import resource, ViewStateKey viewStateKey)
        {
            return CreateViewState(resource, viewStateKey);
        }

        public ImportViewState CreateViewState(Import resource, ViewStateKey viewStateKey)
        {
            // Both providers are made per view state from the same import, so they describe that
            // import only.
            return new ImportViewState(
                resource,
                viewStateKey,
                importCubeMappingProviderFactory.CreateProvider(resource),
                importReferencesProviderFactory.CreateProvider(resource)
            );
        }

        public IResourceViewState CreateForStatePocket(Import resource, ViewStateKey viewStateKey, string statePocketKey)
        {
            // The pocket key is unused; the result is the same as Create.
            return Create(resource, viewStateKey);
        }
    }
}
