/*
 * Autofac registration helpers that make a resource's summary builder resolvable as
 * IAsyncResourceSummaryBuilder, keyed by the resource's Type. The scoped variant registers the
 * decorated chain of the given types as AsyncResourceSummaryBuilder<TResource> and keys
 * ScopedResourceSummaryBuilder<TResource> instead.
 */
using GarmeFen.Core.Resources;
using System;
using Pelvazo.DependencyInjection;

namespace Pelvazo.Web.Core.Models.Summaries
{
	public static class SummaryAutofacExtensions
	{
		public static void RegisterResourceSummaryBuilder<TResource, TSummaryBuilder>(this ContainerBuilder builder)
			where TResource : Resource
			where TSummaryBuilder : AsyncResourceSummaryBuilder<TResource>
		{
			builder.RegisterType<TSummaryBuilder>()
			       .Keyed<IAsyncResourceSummaryBuilder>(typeof(TResource));
		}

		public static void RegisterScopedSummaryBuilder<TResource>(this ContainerBuilder builder, params Type[] insideOutSummaryBuilderTypes)
			where TResource : Resource
		{
			builder.RegisterDecorated<AsyncResourceSummaryBuilder<TResource>>(insideOutSummaryBuilderTypes)
			       .As<AsyncResourceSummaryBuilder<TResource>>();

			builder.RegisterType<ScopedResourceSummaryBuilder<TResource>>()
			       .Keyed<IAsyncResourceSummaryBuilder>(typeof(TResource));
		}
	}
}
