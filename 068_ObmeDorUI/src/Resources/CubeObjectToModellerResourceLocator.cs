/*
 * Maps cube identifiers back to the pipeline resources that produced them inside a model. Each
 * public lookup first resolves the model's resource properties through the model resource locator.
 * It then searches the pipeline resources beneath the model that the user can see, keeps those
 * with the matching analytics flag, regenerates each one's measure-group or dimension identifier
 * and returns the id of the first pipeline whose identifier equals the requested one. A missing
 * model or no matching pipeline yields null.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Helper;
using Pelvazo.Query.ModelLinking;
using Pelvazo.Utilities;
using GalveDor.Core;
using Resource = GarmeFen.Core.Resources.Resource;

namespace ObmeDor.UI.Resources
{
    [SingleInstance(As = new[]{typeof (ICubeObjectToModellerResourceLocator)})]
    public class CubeObjectToModellerResourceLocator : ICubeObjectToModellerResourceLocator
    {
        // Used to search pipeline descendants of the model resource with the calling user's
        // permissions.
        private readonly ISecureResourceService _secureResourceService;
        // Produces the measure-group and dimension identifiers that lookups compare against, so
        // results depend on it generating the same strings the cube was built with.
        private readonly IAnalysisServicesCubeIdentifiersGenerator _cubeIdentifiersGenerator;
        private readonly IModelResourceLocator _modelResourceLocator;
        
        public CubeObjectToModellerResourceLocator(
            ISecureResourceService secureResourceService,
            IAnalysisServicesCubeIdentifiersGenerator cubeIdentifiersGenerator,
            IModelResourceLocator modelResourceLocator)
        {
            _secureResourceService = secureResourceService;
            _cubeIdentifiersGenerator = cubeIdentifiersGenerator;
            _modelResourceLocator = modelResourceLocator;
        }

        // The null-conditional makes an unknown or unreadable model return null instead of
        // throwing.
        public Guid? GetModelResourceForModel(Guid modelId, User user)
        {
            return _modelResourceLocator.GetModelResourceProperties(modelId, user)?.Id;
        }

        // Only pipelines with measure-group analytics enabled are candidates, so a pipeline with
        // only dimension analytics never matches even if its generated identifier would.
        public Guid? GetPipelineResourceIdForMeasureGroupCubeIdentifier(Guid modelId, string measureGroupCubeIdentifier, User user)
        {
            var measureGroupPipelineResources = _modelResourceLocator
                .GetModelResourceProperties(modelId, user)
                .Safe(modelResource => GetMeasureGroupPipelineResources(modelResource, user));

            // Reached when the chained model lookup gives no result; the method then returns null
            // without comparing identifiers.
            if (measureGroupPipelineResources == null)
            {
                return null;
            }
            
            // Identifiers are regenerated for each candidate in search order and compared with
            // ordinal string equality, so if two pipelines produce the same identifier the first
            // one found wins.
            var measureGroupPipelineResource = measureGroupPipelineResources
                .FirstOrDefault(p => GenerateMeasureGroupCubeIdentifier(p) == measureGroupCubeIdentifier);

            return measureGroupPipelineResource?.Id;
        }

        private IEnumerable<ResourceProperties> GetMeasureGroupPipelineResources(ResourceProperties modelResource, User user)
        {
            return GetDescendantPipelineResources(modelResource, user)
                .Where(resourceProperties => resourceProperties.ExtendedProperties.OfTypeOrDefault<PipelineResourceProperties>().MeasureGroupAnalyticsEnabled);
        }

        // The identifier is derived from the pipeline's domain object id, not its resource id.
        private string GenerateMeasureGroupCubeIdentifier(ResourceProperties pipeline)
        {
            var pipelineDomainObjectId = pipeline.GetDomainObjectId();

            return _cubeIdentifiersGenerator.GenerateMeasureGroupId(pipelineDomainObjectId);
        }

        // Mirrors the measure-group lookup, but candidates are pipelines with dimension analytics
        // enabled and identifiers come from GenerateDimensionId.
        public Guid? GetPipelineResourceIdForDimensionCubeIdentifier(Guid modelId, string dimensionCubeIdentifier, User user)
        {
            var dimensionModelResources = _modelResourceLocator
                .GetModelResourceProperties(modelId, user)
                .Safe(modelResource => GetDimensionPipelineResources(modelResource, user));

            if (dimensionModelResources == null)
            {
                return null;
            }

            var dimensionPipelineResource = dimensionModelResources
                .FirstOrDefault(p => GenerateDimensionCubeIdentifier(p) == dimensionCubeIdentifier);

            return dimensionPipelineResource?.Id;
        }

        private IEnumerable<ResourceProperties> GetDimensionPipelineResources(ResourceProperties modelResource, User user)
        {
            return GetDescendantPipelineResources(modelResource, user)
                .Where(resourceProperties => resourceProperties.ExtendedProperties.OfTypeOrDefault<PipelineResourceProperties>().DimensionAnalyticsEnabled);
        }

        // The type filter restricts the descendant search to pipeline resources under the model
        // resource, with the user's permissions applied.
        private IEnumerable<ResourceProperties> GetDescendantPipelineResources(ResourceProperties modelResource, User user)
        {
            return _secureResourceService.SearchDescendantResourceProperties(modelResource.Id, user, new CachedResourceTypeFilter<PipelineResource>());
        }

        private string GenerateDimensionCubeIdentifier(ResourceProperties pipeline)
        {
            var pipelineDomainObjectId = pipeline.GetDomainObjectId();

            return _cubeIdentifiersGenerator.GenerateDimensionId(pipelineDomainObjectId);
        }
    }
}
