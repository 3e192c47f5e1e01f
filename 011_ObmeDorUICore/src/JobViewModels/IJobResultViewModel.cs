/*
 * Pairs a job's display state with its result for the view.
 */
using Pelvazo.Attributes;

namespace ObmeDor.UICore.JobViewModels;

[UsedInTypeScript]
public interface IJobResultViewModel
{
    JobStateViewModel State { get; }
    JobResultViewModel Result { get; }
}
