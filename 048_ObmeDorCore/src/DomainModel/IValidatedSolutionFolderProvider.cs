#region

using Pelvazo.Collections;

#endregion

namespace ObmeDor.Core.DomainModel
{
/// <summary>
///   Retrieves the solution folder that was validated in the current constraint range.
/// </summary>
public interface IValidatedSolutionFolderProvider
{
    /// <summary>
    ///   Retrieves the validated solution folder, or nothing if no solution folder validation is available.
    /// </summary>
    Maybe<ValidatedSolutionFolder> GetSolutionFolder();
}
}
