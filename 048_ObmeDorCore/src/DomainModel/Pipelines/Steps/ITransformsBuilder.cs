/*
 * Builds the transforms for one transform setting. It takes every reference the step hydraters
 * take, plus the template reference hydrater that the schema transforms builder also uses.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    public interface ITransformsBuilder
    {
        IEnumerable<ITransform> BuildTransforms(IWarehouseTransformSettings settings, IPipelineReferenceFactory pipelineReferenceFactory, ICommonOutputStepTemplateReferenceHydrater outputStepTemplateReferenceHydrater, IRelationshipProviderReference relationshipProviderReference, IIsParentPipelineJudge isParentPipelineJudge);
    }
}
