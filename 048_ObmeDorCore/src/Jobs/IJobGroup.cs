/*
 * Groups jobs as an indexed, read-only list.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.Jobs
{
    public interface IJobGroup
    {
        IReadOnlyList<IJob> Jobs { get; }
    }
}
