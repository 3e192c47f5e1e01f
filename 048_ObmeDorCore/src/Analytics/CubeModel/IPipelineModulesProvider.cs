/*
 * Looks up the security module names tied to one pipeline, by its domain object id.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Security;

namespace ObmeDor.Core.Analytics.CubeModel;

public interface IPipelineModulesProvider
{
  IReadOnlyList<Security.ModuleName> Modules(DomainObjectId pipelineId);
}
