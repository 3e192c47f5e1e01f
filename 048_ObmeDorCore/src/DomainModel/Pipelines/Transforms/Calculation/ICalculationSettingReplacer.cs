/*
 * Swaps in new calculation settings for a step of a pipeline and returns nothing.
 */
using ObmeDor.Core.DomainModel.Pipelines.Steps;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation
{
    public interface ICalculationSettingReplacer
    {
        void ReplaceSettings(IPipeline pipeline, IStep step, ICalculationSettings newSettings);
    }
}
