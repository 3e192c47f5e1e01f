/*
 * Summarizes hydrated calculation settings, using a parameter resolver and the input schema to
 * build a calculation setting summary.
 */
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.SummaryModel;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation
{
    public interface ICalculationSettingSummaryProvider
    {
        ICalculationSettingSummary SummarizeSettings(IHydratedCalculationSettings settings, IParameterResolver parameterResolver, IPipelineTableSchema inputSchema);
    }
}
