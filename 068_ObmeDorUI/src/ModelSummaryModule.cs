/*
 * Registers the given model under the base Resource service, so summary code can resolve it
 * without knowing its concrete type.
 */
using Pelvazo.DependencyInjection;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core.Models.Summaries;

namespace ObmeDor.UI
{
    public class ModelSummaryModule : ISummaryModule<ModelResource>
    {
        public void Configure(ContainerBuilder builder, ModelResource item)
        {
            builder.RegisterInstance(item).As<GarmeFen.Core.Resources.Resource>();
        }
    }
}
