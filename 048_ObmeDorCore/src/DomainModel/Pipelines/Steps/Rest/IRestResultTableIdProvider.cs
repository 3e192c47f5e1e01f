/*
 * Derives the result table id for a given set of REST settings.
 */
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest
{
    public interface IRestResultTableIdProvider
    {
        RestResultTableId GetResultTableId(RestSettings restSettings);
    }
}
