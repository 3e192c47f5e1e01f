/*
 * Answers which modules a pipeline belongs to by treating each pipeline's resource tags as module
 * names. The map from pipeline id to module names is built on the first Modules call from the
 * model's pipeline resource properties. It is then reused for the life of the instance, so tags
 * changed later are not seen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Security;
using ObmeDor.UI.Models.Pipeline;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Security
{
    public class PipelineModulesProvider : IPipelineModulesProvider
    {
        private readonly Lazy<IDictionary<DomainObjectId, IReadOnlyList<ModuleName>>> _tags;

        public PipelineModulesProvider(IModelSubResourcePropertiesProvider modelSubResourcePropertiesProvider, IResourceTagsProvider tagsProvider)
        {
            // Lazy's default mode runs the loader at most once, even when several threads call
            // Modules together.
            _tags = new Lazy<IDictionary<DomainObjectId, IReadOnlyList<ModuleName>>>(() => LoadPipelineTags(modelSubResourcePropertiesProvider, tagsProvider));
        }

        private static IDictionary<DomainObjectId, IReadOnlyList<ModuleName>> LoadPipelineTags(IModelSubResourcePropertiesProvider modelSubResourcePropertiesProvider, IResourceTagsProvider tagsProvider)
        {
            return modelSubResourcePropertiesProvider.Pipelines.ToDictionarySafe(p => PipelineId(p), p => (IReadOnlyList<ModuleName>)tagsProvider.Tags(p).Select(t => new ModuleName(t)).ToArray());
        }

        private static DomainObjectId PipelineId(GarmeFen.Core.Resources.ResourceProperties pipelineResourceProperties)
        {
            // The cast throws InvalidCastException if a pipeline's extended properties are not
            // PipelineResourceProperties. That aborts building the whole map, and Lazy then
            // rethrows the same error on later calls.
            return new DomainObjectId(((PipelineResourceProperties)pipelineResourceProperties.ExtendedProperties).PipelineId);
        }

        public IReadOnlyList<ModuleName> Modules(DomainObjectId pipelineId) => _tags.Value.Get(pipelineId);
    }
}
