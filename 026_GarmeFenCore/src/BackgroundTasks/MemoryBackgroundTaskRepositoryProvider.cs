using Autofac.AttributeExtensions;
using GarmeFen.Core.BackgroundTasks.Messaging;
using GarmeFen.Core.Persistence.Sql;
using Pelvazo.Time;
using Serilog;

namespace GarmeFen.Core.BackgroundTasks;

/// <summary>
/// Gives the in-memory task repository the portal writes tasks into. On first use it is filled with the tasks
/// rebuilt from the stored message logs (<see cref="RebuildingTaskRepository"/>) of the last day; tasks already
/// written into it are kept. While no database is configured the repository is given as it is and the filling is
/// tried again on the next call.
/// </summary>
[SingleInstance(As = new[] { typeof(IWritableBackgroundTaskRepositoryProvider) })]
public class MemoryBackgroundTaskRepositoryProvider : IWritableBackgroundTaskRepositoryProvider
{
    private readonly MemoryBackgroundTaskRepository _repository;
    private readonly RebuildingTaskRepository _storedTasks;
    private readonly object _fillLock = new();
    private volatile bool _filled;

    public MemoryBackgroundTaskRepositoryProvider(IMessageRepository messages, IBackgroundTaskBuilder taskBuilder, IClock clock)
    {
        _repository = new MemoryBackgroundTaskRepository(clock);
        _storedTasks = new RebuildingTaskRepository(messages, taskBuilder);
    }

    public IWritableBackgroundTaskRepository Get()
    {
        if (!_filled)
        {
            lock (_fillLock)
            {
                if (!_filled)
                {
                    Fill();
                }
            }
        }

        return _repository;
    }

    private void Fill()
    {
        try
        {
            foreach (var task in _storedTasks.GetTasks(new TaskTimeRange()))
            {
                if (_repository[task.Id] == null)
                {
                    _repository[task.Id] = task;
                }
            }

            _filled = true;
        }
        catch (DatabaseNotConfiguredException)
        {
            // No database yet, so no message log is stored: there is nothing to fill from until one is configured.
            Log.Debug("No database is configured; the background tasks aren't read from their message logs yet");
        }
    }
}
