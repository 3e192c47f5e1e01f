using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelvazo.Threading;

public interface IRepeatedTask
{
    Task Run(CancellationToken cancellationToken);

    /// <summary>
    /// Spacing between runs of Run; read by the runner, not by the task.
    /// </summary>
    TimeSpan Interval { get; }
}
