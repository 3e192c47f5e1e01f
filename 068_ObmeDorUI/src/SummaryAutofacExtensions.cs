/*
 * Registers a summary module for a resource type wrapped in ModellerSummaryModule, so the modeller
 * registrations follow the module's own. It then registers the scoped summary builder with the
 * builder types passed in.
 */
using Pelvazo.DependencyInjection;
using System;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.SummaryBuilders;
using Pelvazo.Web.Core.Models.Summaries;
using Resource = GarmeFen.Core.Resources.Resource;

namespace ObmeDor.UI
{
    public static class SummaryAutofacExtensions
    {
        public static void RegisterModellerScopedSummaryBuilder<TResource, TSummaryModule>(
            this ContainerBuilder builder,
            params Type[] insideOutSummaryBuilderTypes)
            where TSummaryModule : ISummaryModule<TResource>
            where TResource : Resource
        {
            // Consumers of ISummaryModule<TResource> get the decorator, and the decorator is
            // handed TSummaryModule as its inner module.
            builder.RegisterDecorated<ISummaryModule<TResource>>(
                    typeof(TSummaryModule),
                    typeof(ModellerSummaryModule<TResource>))
                .As<ISummaryModule<TResource>>();
            builder.RegisterScopedSummaryBuilder<TResource>(insideOutSummaryBuilderTypes);
        }
    }
}
