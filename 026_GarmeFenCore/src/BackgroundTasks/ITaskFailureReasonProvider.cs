using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.BackgroundTasks
{
    /// <summary>
    /// The failure reason of a failed task's recorded context (null when no builder knows it).
    /// </summary>
    public interface ITaskFailureReasonProvider
    {
        ITaskFailureReason? GetFailureReason(ITaskFailureContext? context);
    }

    /// <summary>
    /// Asks the registered failure-reason builders in turn; the first reason given wins.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ITaskFailureReasonProvider) })]
    public class TaskFailureReasonProvider : ITaskFailureReasonProvider
    {
        private readonly IReadOnlyList<ITaskFailureReasonBuilder> _builders;

        public TaskFailureReasonProvider(IEnumerable<ITaskFailureReasonBuilder> builders)
        {
            _builders = builders.ToList();
        }

        public ITaskFailureReason? GetFailureReason(ITaskFailureContext? context)
            => _builders.Select(b => b.Build(context)).FirstOrDefault(r => r != null);
    }
}
