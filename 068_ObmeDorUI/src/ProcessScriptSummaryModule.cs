/*
 * Registers the given process script under the base Resource service, so summary code can resolve
 * it without knowing its type.
 */
using Pelvazo.DependencyInjection;
using ObmeDor.UI.Resources;
using Pelvazo.Web.Core.Models.Summaries;

namespace ObmeDor.UI
{
    public class ProcessScriptSummaryModule : ISummaryModule<ProcessScriptResource>
    {
        public void Configure(ContainerBuilder builder, ProcessScriptResource item)
        {
            builder.RegisterInstance(item).As<GarmeFen.Core.Resources.Resource>();
        }
    }
}
