/*
 * Lists the resource ids that a pipeline resource's common output steps depend on. For each common
 * output step state found in the pipeline data, it yields the ResourceId of every entry in that
 * step's transform template.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public class CommonOutputTemplateResourceDependenciesProvider : IResourceDependenciesProvider
    {
        private readonly PipelineResource pipelineResource;
        private readonly ICommonOutputStepProvider commonOutputStepProvider;

        public CommonOutputTemplateResourceDependenciesProvider(PipelineResource pipelineResource, ICommonOutputStepProvider commonOutputStepProvider)
        {
            this.pipelineResource = pipelineResource;
            this.commonOutputStepProvider = commonOutputStepProvider;
        }

        /// <summary>
        /// The sequence is lazy, so the step provider is queried again on every enumeration. Ids
        /// repeated across steps or template entries are not removed. A pipeline with no common
        /// output steps yields an empty sequence.
        /// </summary>
        public IEnumerable<Guid> Dependencies => commonOutputStepProvider.GetCommonOutputStepState(pipelineResource.Data).SelectMany(
            ss =>
            {
                var t = ss.CommonOutputTransformSettings.Template;
                return t.Select(t => t.ResourceId);
            });
    }
}
