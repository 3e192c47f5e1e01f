using JetBrains.Annotations;

using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Merge;

/// <summary>
///   Resolves model references into the the referenced model state, pipeline state and a step template hydrater to access common output steps.
/// </summary>
[PublicAPI]
public interface IModelPipelineReferenceResolver
{
    /// <summary>
    ///   Resolves the given model pipeline reference.
    /// </summary>
    Maybe<(IModelState ModelState, IPipelineState PipelineState, ICommonOutputStepTemplateReferenceHydrater StepTemplateHydrator)> ResolveReference(IModelPipelineReferenceState reference);
}
