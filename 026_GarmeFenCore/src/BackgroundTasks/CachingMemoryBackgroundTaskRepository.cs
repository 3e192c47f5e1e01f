/*
 * Forwards every index read, index write and time-range query to whichever writable repository the
 * injected provider returns at the moment of the call. It is registered as one shared instance
 * under both repository interfaces, so readers and writers go through the same forwarding path.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.BackgroundTasks;

[SingleInstance(As = new[] { typeof(IWritableBackgroundTaskRepository), typeof(IBackgroundTaskRepository) })]
public class CachingMemoryBackgroundTaskRepository : IWritableBackgroundTaskRepository
{
    private readonly IWritableBackgroundTaskRepositoryProvider repositoryProvider;

    public CachingMemoryBackgroundTaskRepository(IWritableBackgroundTaskRepositoryProvider repositoryProvider)
    {
        this.repositoryProvider = repositoryProvider;
    }

    public ITask this[TaskId taskId]
    {
        get => CachedRepository[taskId];
        [param: DisallowNull]
        set => CachedRepository[taskId] = value;
    }

    public IEnumerable<ITask> GetTasks(TaskTimeRange timeRange)
    {
        return CachedRepository.GetTasks(timeRange);
    }

    // Calls the provider on each access and keeps no repository of its own, so the provider alone
    // decides which repository backs each call.
    private IWritableBackgroundTaskRepository CachedRepository => repositoryProvider.Get();
}
