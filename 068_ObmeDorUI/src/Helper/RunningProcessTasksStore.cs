using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.UI.Processing;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Helper
{
    public interface IRunningProcessTasksStore
    {
        /// <summary>
        /// It registers the <see cref="ResourceProcessingTask"/> (progressTask) in the store WITHOUT creating a <see cref="Task"/> from this progressTask.
        /// This means that you can register not-yet-started tasks. This is usefull, when a caller wants to block registering
        /// and not not-yet-started tasks to be displayed because of an active other task of the same type.
        /// </summary>
        /// <param name="progressTask"></param>
        /// <returns>A disposable to unregister the progressTask</returns>
        IDisposable RegisterProgressTask(ResourceProcessingTask progressTask);

        IEnumerable<ResourceProcessingTask> GetProgress(Guid taskId);
    }

    /// <summary>
    /// The store uses a plain Dictionary without locking, so concurrent registration and disposal
    /// from different threads are not guarded here.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IRunningProcessTasksStore) })]
    public class RunningProcessTasksStore : IRunningProcessTasksStore
    {
        private readonly Dictionary<Guid, List<ResourceProcessingTask>> _registrations = new Dictionary<Guid, List<ResourceProcessingTask>>();

        public IDisposable RegisterProgressTask(ResourceProcessingTask progressTask)
        {
            var extraInfo = progressTask.ExtraInfo;
            
            // Tasks are keyed by TaskId and then Attempts; a second registration of the same
            // attempt is ignored, and its returned disposable does nothing, so only the first
            // registrant can remove it.
            if (_registrations.TryGetValue(extraInfo.TaskId, out var registeredTasks) && registeredTasks.Any(tuple => tuple.ExtraInfo.Attempts == extraInfo.Attempts))
            {
                return Disposable.Create(() => { });
            }
            
            _registrations.GetOrCreateNew(extraInfo.TaskId, () => new List<ResourceProcessingTask>()).Add(progressTask);

            // Disposal removes every entry with that attempt but leaves an empty list for the
            // TaskId in place.
            return Disposable.Create(() => { _registrations.Get(extraInfo.TaskId)?.RemoveAll(x => x.ExtraInfo.Attempts == extraInfo.Attempts); });
        }  

        public IEnumerable<ResourceProcessingTask> GetProgress(Guid taskId)
        {
            var registeredTasks = _registrations.Get(taskId);
            return registeredTasks ?? Enumerable.Empty<ResourceProcessingTask>();
        }
    }  
}
