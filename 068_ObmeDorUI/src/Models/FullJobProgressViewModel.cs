/*
 * Builds a complete snapshot of job progress rather than a change set. Create copies the jobs and
 * messages of a flattened job tree and derives the two status flags from a job result view,
 * passing extra info through untouched.
 */
#nullable disable
namespace ObmeDor.UI.Models;
using System.Collections.Generic;
using Pelvazo.Attributes;
using Pelvazo.Web.Core.Models.BackgroundTasks;
using ObmeDor.UI.Helper;
using ObmeDor.UICore.JobViewModels;

[UsedInTypeScript]
public record FullJobProgressViewModel(
    IReadOnlyList<IPositionedJobViewModel> Jobs,
    IReadOnlyList<IPositionedJobMessageViewModel> Messages,
    bool IsFinished,
    bool IsSuccessful,
    object ExtraInfo) : IJobProgressViewModel
{
    /// <summary>
    /// Always true here; the incremental change model returns false, so consumers of
    /// IJobProgressViewModel can tell the two apart.
    /// </summary>
    public bool IsFull => true;

    public static FullJobProgressViewModel Create(
        FlattenedJobTree flattenedJobTree,
        IJobResultViewModel jobResultViewModel,
        object extraInfo)
    {
        // IsFinished holds only for the Finished state and IsSuccessful only for a Success result,
        // so a finished failed job gives IsFinished true and IsSuccessful false.
        return new FullJobProgressViewModel(
            flattenedJobTree.Jobs,
            flattenedJobTree.Messages,
            IsFinished: jobResultViewModel.State == JobStateViewModel.Finished,
            IsSuccessful: jobResultViewModel.Result == JobResultViewModel.Success,
            extraInfo);
    }
}
