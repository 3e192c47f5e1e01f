/*
 * Registers one scoped publication processor per queued publication kind, covering email, folder
 * and Slack deliveries and a test variant of each. Each closed ScopedPublicationProcessor is
 * exposed as the work item processor for its own item type only, so resolving IWorkItemProcessor
 * for a kind yields the matching processor.
 */
using GarmeFen.Core.BackgroundTasks.Queue;
using GarmeFen.Portal.Helpers.PublicationRules;
using GarmeFen.Resources.PublicationRules;
using Pelvazo.DependencyInjection;

namespace GarmeFen.Portal.Modules;

public class PublicationModule : Module {
	protected override void Load(ContainerBuilder builder) {
		builder.RegisterType<ScopedPublicationProcessor<QueuedEmailPublication>>()
			.As<IWorkItemProcessor<QueuedEmailPublication>>();

		builder.RegisterType<ScopedPublicationProcessor<QueuedTestEmailPublication>>()
			.As<IWorkItemProcessor<QueuedTestEmailPublication>>();

		builder.RegisterType<ScopedPublicationProcessor<QueuedFolderPublication>>()
			.As<IWorkItemProcessor<QueuedFolderPublication>>();

		builder.RegisterType<ScopedPublicationProcessor<QueuedTestFolderPublication>>()
			.As<IWorkItemProcessor<QueuedTestFolderPublication>>();

		builder.RegisterType<ScopedPublicationProcessor<QueuedSlackPublication>>()
			.As<IWorkItemProcessor<QueuedSlackPublication>>();

		builder.RegisterType<ScopedPublicationProcessor<QueuedTestSlackPublication>>()
			.As<IWorkItemProcessor<QueuedTestSlackPublication>>();
	}
}
