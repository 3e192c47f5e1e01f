/*
 * Declares a single parameterless Update operation with no result.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.StepCascaders
{
    public interface IStepCascader
    {
        void Update();
    }
}
