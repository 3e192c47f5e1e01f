/*
 * Builds the list of cube dimensions for a read-only model.
 */
using System.Collections.Generic;
using ObmeDor.CubeModel;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.Core.Analytics.CubeModel;

public interface ICubeDimensionsProvider
{
  IReadOnlyList<ObmeDor.CubeModel.CubeDimension> CubeDimensions(IReadOnlyModel model);
}
