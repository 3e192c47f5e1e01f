/*
 * Contract that lets a work item add its own registrations to a container builder.
 */
using Pelvazo.DependencyInjection;

namespace GarmeFen.Core.BackgroundTasks.Queue;

public interface IWorkItemModule<in T> where T : IWorkItem
{
    void Configure(ContainerBuilder builder, T item);
}
