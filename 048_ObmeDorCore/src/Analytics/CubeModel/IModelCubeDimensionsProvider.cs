using ObmeDor.CubeModel;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.Analytics.CubeModel;

/// <summary>
/// No model is passed, unlike ICubeDimensionsProvider, so the implementation supplies its own
/// model.
/// </summary>
public interface IModelCubeDimensionsProvider
{
  /// <summary>
  /// Gets all cube dimensions for the model.
  /// </summary>
  IReadOnlyList<CubeDimension> AllCubeDimensions();

  /// <summary>
  /// Gets unique cube dimensions for a list of pipelines.
  /// </summary>
  IReadOnlyList<CubeDimension> CubeDimensionsForPipelines(IReadOnlyList<IPipeline> pipelines);
}
