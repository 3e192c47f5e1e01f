/*
 * Packages one batch of job tree changes (added or changed jobs and messages plus deleted node
 * ids) with a sequence number, as the incremental counterpart of the full progress model.
 */
#nullable disable
namespace ObmeDor.UI.Models;
using System.Collections.Generic;
using Pelvazo.Web.Core.Models.BackgroundTasks;
using ObmeDor.UI.Helper;
using Pelvazo.Attributes;

[UsedInTypeScript]
public record IncrementalChangesJobProgressViewModel(
    IReadOnlyList<IPositionedJobViewModel> AddedOrChangedJobs,
    IReadOnlyList<IPositionedJobMessageViewModel> AddedOrChangedMessages,
    IReadOnlyList<string> DeletedNodeIds,
    int SequenceNumber) : IJobProgressViewModel
{
    /// <summary>
    /// Always false, which separates this change set from the full snapshot, whose IsFull is true.
    /// </summary>
    public bool IsFull => false;

    /// <summary>
    /// The sequence number is not derived from the changes; the caller supplies it, so the ordering
    /// of batches depends on the caller.
    /// </summary>
    public static IncrementalChangesJobProgressViewModel Create(JobTreeChanges jobTreeChanges, int sequenceNumber)
    {
        return new IncrementalChangesJobProgressViewModel(
            jobTreeChanges.AddedOrChangedJobs,
            jobTreeChanges.AddedOrChangedMessages,
            jobTreeChanges.DeletedNodeIds,
            sequenceNumber);
    }
}
