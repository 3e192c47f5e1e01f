/*
 * Runs a work item in its own Autofac lifetime scope. A module registered for the item type, or an
 * empty one when none is registered, adds per-item registrations. The processor is then resolved
 * from that scope, and the scope is disposed once processing finishes or throws.
 */
using Autofac.AttributeExtensions;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.BackgroundTasks.Queue;
using Pelvazo.DependencyInjection;

namespace GarmeFen.Portal.Helpers.PublicationRules; 

[SingleInstance(As = [typeof(IWorkBroker)])]
internal class AutofacWorkBroker(IContainer globalContainer) : IWorkBroker {
	public async Task Process<T>(T workItem, CancellationToken cancellationToken) where T : IWorkItem {
		IWorkItemModule<T> module = globalContainer.ResolveOptional<IWorkItemModule<T>>() ?? new EmptyWorkItemModule<T>();

		using (ILifetimeScope scope = globalContainer.BeginLifetimeScope(c => module.Configure(c, workItem)))
			await scope.Resolve<IWorkItemProcessor<T>>().Process(workItem, cancellationToken);
	}

	private class EmptyWorkItemModule<T> : IWorkItemModule<T> where T : IWorkItem {
		public void Configure(ContainerBuilder builder, T item) { }
	}
}
