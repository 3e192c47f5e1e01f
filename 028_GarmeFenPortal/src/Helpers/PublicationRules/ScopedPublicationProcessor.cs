/*
 * Processes a queued publication inside a child lifetime scope that carries registrations for that
 * one item: a culture provider from the publication's context config and the module built for it.
 * The processor is resolved from that child scope, which is disposed when processing ends.
 */
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.BackgroundTasks.Queue;
using GarmeFen.Core.Cultures;
using GarmeFen.Resources.PublicationRules;
using Pelvazo.DependencyInjection;

namespace GarmeFen.Portal.Helpers.PublicationRules;

internal class ScopedPublicationProcessor<T>(ILifetimeScope outerScope, PublicationProcessingModuleFactory publicationProcessingModuleFactory) : IWorkItemProcessor<T> where T : IQueuedPublication {
	public async Task Process(T item, CancellationToken cancellationToken) {
		using (var processingScope = outerScope.BeginLifetimeScope(builder => ConfigureProcessingScope(builder, item)))
			await processingScope.Resolve<IWorkItemProcessor<T>>().Process(item, cancellationToken);
	}

	private void ConfigureProcessingScope(ContainerBuilder builder, IQueuedPublication item) {
		builder.RegisterInstance(new SpecificCultureProvider(item.BuildContextConfig().Cultures)).As<ICultureProvider>();
		builder.RegisterModule(publicationProcessingModuleFactory.Create(item));
	}
}
