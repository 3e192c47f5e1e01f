using ObmeDor.UI.Models;
using ObmeDor.UICore.JobViewModels;

namespace ObmeDor.UI.Helper;

/// <summary>
/// Serializable version of the <see cref="PositionedJobMessageViewModel"/>
/// </summary>
/// <param name="Id">Unique Id of this job object</param>
/// <param name="ParentId">Unique Id of this jobs parent job object</param>
/// <param name="MessageType">The type of job message, see table below</param>
/// <table>
///             Type    During  Successful  Failed
///         Info        ✔️    
///         Success             ✔️
///         Warning     ✔️    
///         Error               ✔️
/// </table>
/// <param name="Message">Message this job is reporting (failure or success)</param>
/// <param name="MessageArguments">Any additional arguments that can be formatted with the given message</param>
/// <param name="Position">Relative position of this object to show position within the UI</param>
[Serializable]
public record SPositionedJobMessageModel(
    string Id,
    string ParentId,
    JobMessageTypeViewModel MessageType,
    string Message,
    List<SerializableSafeData> MessageArguments,
    int Position)
{
    /// <summary>
    /// Creates a new serializable instance from a view model
    /// </summary>
    /// <param name="jobMessageViewModel">The model to serialize</param>
    /// <returns>The serialized job view model</returns>
    public static SPositionedJobMessageModel Create(IPositionedJobMessageViewModel jobMessageViewModel)
        => new(jobMessageViewModel.Id,
            jobMessageViewModel.ParentId,
            jobMessageViewModel.MessageType,
            jobMessageViewModel.Message,
            jobMessageViewModel.MessageArguments.Select(SerializableSafeData.Create).ToList(),
            jobMessageViewModel.Position);

    /// <summary>
    /// Converts the job message model back into a <see cref="PositionedJobMessageViewModel"/>
    /// </summary>
    /// <returns>The converted values</returns>
    public PositionedJobMessageViewModel ToViewModel()
        => new(Id,
            ParentId,
            MessageType,
            Message,
            MessageArguments.Select(x => x.ParseObjects()),
            Position);
}
