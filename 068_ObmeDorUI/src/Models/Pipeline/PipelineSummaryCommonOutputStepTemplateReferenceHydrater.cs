/*
 * Builds common output step template references for pipeline summaries by pairing stored reference
 * state with a common pipeline definition looked up from a summary resource provider. Hydrate
 * performs the lookup once, while building the reference, so Resolve and IsValid later reflect
 * what the provider returned at that moment rather than a fresh lookup. A resource of any other
 * type leaves the definition null.
 */
using System;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.CommonDataModel;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core.Models.Summaries;

namespace ObmeDor.UI.Models.Pipeline
{
    internal class PipelineSummaryCommonOutputStepTemplateReferenceHydrater : ICommonOutputStepTemplateReferenceHydrater
    {
        private ISummaryResourceProvider _resourceProvider;

        public PipelineSummaryCommonOutputStepTemplateReferenceHydrater(ISummaryResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        public ICommonOutputStepTemplateReference Hydrate(ICommonOutputStepTemplateReferenceState state)
        {
            return new PipelineSummaryCommonOutputStepTemplateReference(state,
                ResolveCommonPipelineDefinition(state.ResourceId));
        }

        private ICommonPipelineDefinition ResolveCommonPipelineDefinition(Guid resourceId)
        {
            // The type pattern fails both for a null result and for a resource of another type, so
            // neither throws; a match yields a new definition copying the resource's name, id and
            // data.
            return _resourceProvider.GetResource(resourceId) is ICommonPipelineDefinitionResource resource
                ? new ObmeDor.Core.DomainModel.CommonDataModel.CommonPipelineDefinition(resource.Name, resource.Id, resource.Data)
                : null;
        }

        private class PipelineSummaryCommonOutputStepTemplateReference : ICommonOutputStepTemplateReference
        {
            private ICommonOutputStepTemplateReferenceState _state;
            private ICommonPipelineDefinition _commonPipelineDefinition;

            public PipelineSummaryCommonOutputStepTemplateReference(ICommonOutputStepTemplateReferenceState state,
                ICommonPipelineDefinition commonPipelineDefinition)
            {
                _state = state;
                _commonPipelineDefinition = commonPipelineDefinition;
            }

            public Maybe<ICommonPipelineDefinition> Resolve() => _commonPipelineDefinition.Maybe();

            public ILastKnownPipelineDefinitionState LastKnownState => _state.LastKnownTemplateState;

            /// <summary>
            /// IsValid depends on whether Resolve yields a value, so it rests entirely on the
            /// definition captured at hydration time.
            /// </summary>
            public bool IsValid => Resolve().Any();

            public GarmeFen.Core.Localization.LocalizableString Name => _state.Name;
            public Guid ResourceId => _state.ResourceId;
        }
    }
}
