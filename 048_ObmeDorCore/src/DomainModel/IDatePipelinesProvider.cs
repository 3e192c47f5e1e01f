/*
 * Yields a read-only model's pipelines that are typed with a date-settings loader.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel
{
    public interface IDatePipelinesProvider
    {
        System.Collections.Generic.IEnumerable<IPipeline<IFromDateSettingsLoader>> GetDatePipelines(IReadOnlyModel model);
    }
}
