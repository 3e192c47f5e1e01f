/*
 * Supplies the module names for the dimension browser; it takes no arguments.
 */
using System.Collections.Generic;
using ObmeDor.CubeModel;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.Analytics.CubeModel;

public interface IDimensionBrowserModulesProvider
{
  IReadOnlyList<ModuleName> DimensionBrowserModules();
}
