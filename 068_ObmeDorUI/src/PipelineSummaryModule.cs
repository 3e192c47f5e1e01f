/*
 * Registers the given pipeline under the base Resource service, so summary code can resolve it
 * generically.
 */
using Pelvazo.DependencyInjection;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core.Models.Summaries;

namespace ObmeDor.UI
{
    /// <summary>
    /// Registers the given pipeline under the base Resource service, so summary code can resolve it
    /// without knowing its type.
    /// </summary>
    public class PipelineSummaryModule : ISummaryModule<PipelineResource>
    {
        public void Configure(ContainerBuilder builder, PipelineResource item)
        {
            builder.RegisterInstance(item).As<GarmeFen.Core.Resources.Resource>();
        }
    }
}
