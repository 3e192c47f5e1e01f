using JetBrains.Annotations;

using Pelvazo.Collections;

namespace ObmeDor.Core.DomainModel.Merge;

/// <summary>
///   Provides essential model provides of the current validated solution folder.
/// </summary>
public interface ISolutionFolderModelsProvider
{
    /// <summary>
    ///   Gets all models of the current validated solution folder.
    /// </summary>
    Maybe<ISolutionFolderModels> GetModels();
}

/// <summary>
///   Provides access to all model references of a current validated solution folder.
/// </summary>
public interface ISolutionFolderModels
{
    /// <summary>
    ///   Gets the primary model of the solution.
    /// </summary>
    [UsedImplicitly]
    IReadOnlyModel PrimaryModel { get; }

    /// <summary>
    ///   Gets additional models available in the solution folder.
    /// </summary>
    [UsedImplicitly]
    IReadOnlyCollection<IReadOnlyModel> AdditionalModels { get; }
}
