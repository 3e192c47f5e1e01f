/*
 * Links one service result output to the step column that receives it.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest
{
    public record RestOutputMapping(RestResultOutput ResultOutputColumn, RestOutputColumnConfiguration StepOutputColumn);
}
