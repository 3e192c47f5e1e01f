/*
 * Yields a sequence of XMLA strings that define one resolved model role in a database, given the
 * cube dimensions.
 */
using System.Collections.Generic;
using ObmeDor.Core.Security;
using ObmeDor.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public interface IRoleXmlaProvider
    {
        IEnumerable<string> GetRoleXmlas(string databaseId, ResolvedModelRole role, IReadOnlyList<CubeDimension> cubeDimensions);
    }
}
