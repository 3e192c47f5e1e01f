/*
 * Picks out the model's pipelines whose loader is the from-date settings kind, by matching each
 * pipeline and dropping the ones that match to null.
 */
using System.Diagnostics.CodeAnalysis;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel
{
    [SingleInstance(As = new[] { typeof(IDatePipelinesProvider) })]
    public class DatePipelinesProvider : IDatePipelinesProvider
    {
        public IEnumerable<IPipeline<IFromDateSettingsLoader>> GetDatePipelines(IReadOnlyModel model)
        {
            return model.AllPipelines.Select(MatchDatePipeline).NotNull();
        }

        private static IPipeline<IFromDateSettingsLoader>? MatchDatePipeline(IPipeline pipeline)
        {
            // Only the third of the six pipeline kinds returns itself; the other five map to null,
            // which GetDatePipelines then filters through NotNull.
            return pipeline.Match(
                _ => null,
                _ => null,
                dp => dp,
                _ => null,
                _ => null,
                _ => null);
        }
    }
}
