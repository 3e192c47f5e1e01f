/*
 * Contract for turning a common pipeline definition state into a last-known pipeline definition
 * state.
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
