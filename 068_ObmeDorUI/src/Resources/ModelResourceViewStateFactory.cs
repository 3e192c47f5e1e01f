/*
 * Builds view states for model resources. When the model is restricted to the simple model view
 * for the current user, it loads each of the model's data sources for writing. If the date
 * pipeline feature is enabled, it also loads the first pipeline whose loader is a
 * from-date-settings loader. Otherwise the view state gets an empty list and no pipeline. The
 * writable resources loaded here are what the simple model view savers later persist.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Controllers.SolutionUpgrade;
using ObmeDor.UI.Helper;
using Pelvazo.Web.Core.Resources;
using GarmeFen.Core.Security;

namespace ObmeDor.UI.Resources
{
    internal class ModelResourceViewStateFactory : IResourceViewStateFactory<ModelResource>
    {
        private readonly IInsecureResourceService insecureResourceService;
        private readonly IReadOnlySolutionAccess solutionAccess;
        private readonly IUserProvider user;
        private readonly ISimpleModelDatePipelineFeature simpleModelDatePipelineFeature;

        public ModelResourceViewStateFactory(IInsecureResourceService insecureResourceService,
                                             IReadOnlySolutionAccess solutionAccess,
                                             IUserProvider user,
                                             ISimpleModelDatePipelineFeature simpleModelDatePipelineFeature)
        {
            this.insecureResourceService = insecureResourceService;
            this.solutionAccess = solutionAccess;
            this.user = user;
            this.simpleModelDatePipelineFeature = simpleModelDatePipelineFeature;
        }

        public IResourceViewState Create(ModelResource resource, ViewStateKey viewStateKey)
        {
            if (ShouldProvideSubResources(resource))
            {
                var subResourceProvider = new ModelSubResourcePropertiesProvider(new ModelResourceModelResourceProvider(resource), insecureResourceService);
                // Both sub-resource lists are read from one provider built over this model.
                return new ModelResourceViewState(resource, viewStateKey, GetDataSourceResources(subResourceProvider), GetDatePipelineResource(subResourceProvider));
            }

            // Unrestricted models get an empty list rather than null, so savers can iterate it
            // without checks.
            return new ModelResourceViewState(resource, viewStateKey, new List<DataSourceResource>(), null);
        }

        private IReadOnlyList<DataSourceResource> GetDataSourceResources(IModelSubResourcePropertiesProvider subResourceProvider)
        {
            return subResourceProvider.DataSources
                .Select(dsp => (DataSourceResource)insecureResourceService.GetResourceForWrite(dsp.Id))
                .ToList();
        }

        private PipelineResource GetDatePipelineResource(IModelSubResourcePropertiesProvider subResourceProvider)
        {
            if (!simpleModelDatePipelineFeature.Enabled)
            {
                return null;
            }

            // Only the first matching pipeline is used, so any further date-settings pipelines are
            // ignored.
            ResourceProperties pipelineResource = subResourceProvider.Pipelines.FirstOrDefault(p => p.ExtendedProperties.OfTypeOrDefault<PipelineResourceProperties>().LoaderInfo is FromDateSettingsLoaderInfo);
            if (pipelineResource != null)
            {
                // The as cast returns null if the id resolves to a non-pipeline resource, which
                // leaves the view without a date pipeline.
                return insecureResourceService.GetResourceForWrite(pipelineResource.Id) as PipelineResource;
            }
            return null;
        }

        private bool ShouldProvideSubResources(ModelResource modelResource)
        {
            return solutionAccess.ModelRestrictedToSimpleModelView(modelResource.Properties, user.User);
        }

        public IResourceViewState CreateForStatePocket(ModelResource resource, ViewStateKey viewStateKey, string statePocketKey)
        {
            // The state pocket key is not used, so this builds exactly the same view state as
            // Create.
            return Create(resource, viewStateKey);
        }
    }
}
