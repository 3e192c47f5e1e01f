/*
 * Maps an ICommonPipelineDefinitionState to an ILastKnownPipelineDefinitionState through a single
 * Generate call.
 */
using ObmeDor.Core.DomainModel.CommonDataModel;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.UI.Resources.DomainReferences
{
    public interface ILastKnownPipelineDefinitionStateGenerator
    {
        ILastKnownPipelineDefinitionState Generate(ICommonPipelineDefinitionState state);
    }
}
