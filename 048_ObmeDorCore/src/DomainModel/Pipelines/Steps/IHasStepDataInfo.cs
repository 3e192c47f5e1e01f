/*
 * Exposes a step's data information through one read-only property.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Steps;

public interface IHasStepDataInfo
{
   IStepDataInfo DataInfo { get; }
}
