using ObmeDor.UI.Models;
using ObmeDor.UICore.JobViewModels;

namespace ObmeDor.UI.Helper;

/// <summary>
/// Serializable version of the <see cref="PositionedJobViewModel"/>
/// </summary>
/// <param name="Id">Unique Id of this job object</param>
/// <param name="ParentId">Unique Id of this jobs parent job object</param>
/// <param name="Position">Relative position of this object to show position within the UI</param>
/// <param name="State">The current state of this job</param>
/// <param name="Result">The result of this job (after the job is finished)</param>
/// <param name="Code">Job caption code</param>
/// <param name="CaptionArguments">Job caption arguments</param>
/// <param name="ElapsedTime">A string representation of the time this job has been running (or took to run)</param>
/// <param name="ElapsedTimeMinutes">Elapsed Time in Minutes</param>
/// <param name="PipelineId">If the job was chained to a job pipeline, the pipeline run it was a part of</param>
[Serializable]
public record SPositionedJobModel(
    string Id,
    string ParentId,
    int Position,
    JobStateViewModel State,
    JobResultViewModel Result,
    SerializableEnum Code,
    List<SerializableSafeData> CaptionArguments,
    string? ElapsedTime,
    double? ElapsedTimeMinutes,
    Guid? PipelineId)
{
    /// <summary>
    /// Creates a new serializable instance from a view model
    /// </summary>
    /// <param name="jobViewModel">The model to serialize</param>
    /// <returns>The serialized job view model</returns>
    public static SPositionedJobModel Create(IPositionedJobViewModel jobViewModel)
        => new(jobViewModel.Id,
            jobViewModel.ParentId,
            jobViewModel.Position,
            jobViewModel.State,
            jobViewModel.Result,
            SerializableEnum.Create(jobViewModel.Code),
            jobViewModel.CaptionArguments.Select(SerializableSafeData.Create).ToList(),
            jobViewModel.ElapsedTime,
            jobViewModel.ElapsedTimeMinutes,
            jobViewModel.PipelineId);

    /// <summary>
    /// Converts the job model back into a <see cref="PositionedJobViewModel"/>
    /// </summary>
    /// <returns>The converted values</returns>
    public PositionedJobViewModel ToViewModel()
        => new(Id,
            ParentId,
            Position,
            State,
            Result,
            Code.Parse(),
            Code.Parse().GetType().FullName!,
            CaptionArguments.Select(x => x.ParseObjects()),
            ElapsedTime,
            ElapsedTimeMinutes,
            PipelineId);
}
