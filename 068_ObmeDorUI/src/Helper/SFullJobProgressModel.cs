using ObmeDor.UI.Models;

namespace ObmeDor.UI.Helper;

/// <summary>
/// Serializable version of <see cref="FullJobProgressViewModel"/>
/// </summary>
/// <param name="Jobs">The jobs</param>
/// <param name="Messages">The messages</param>
/// <param name="IsFinished">Whether or not the full job is finished processing</param>
/// <param name="IsSuccessful">Whether the job total job was successful</param>
[Serializable]
public record SFullJobProgressModel(
    IReadOnlyList<SPositionedJobModel> Jobs,
    IReadOnlyList<SPositionedJobMessageModel> Messages,
    bool IsFinished,
    bool IsSuccessful)
{
    /// <summary>
    /// Creates a new serializable instance from a view model
    /// </summary>
    /// <param name="jobViewModel">The model to seriaize</param>
    /// <returns>The serialized job view model</returns>
    public static SFullJobProgressModel Create(FullJobProgressViewModel jobViewModel)
        => new(
            jobViewModel.Jobs.Select(SPositionedJobModel.Create).ToList(),
            jobViewModel.Messages.Select(SPositionedJobMessageModel.Create).ToList(),
            jobViewModel.IsFinished,
            jobViewModel.IsSuccessful);

    /// <summary>
    /// Converts the job progress model back into a <see cref="FullJobProgressViewModel"/>
    /// </summary>
    /// <returns>The converted values</returns>
    public FullJobProgressViewModel ToViewModel()
        => new(Jobs.Select(job => job.ToViewModel()).ToList(),
            Messages.Select(message => message.ToViewModel()).ToList(),
            IsFinished,
            IsSuccessful,
            null);
}
