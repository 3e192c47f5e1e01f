/*
 * Creates a cube process tester for a database owner; one method covers SSAS cubes and the other
 * covers tabular cubes.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Ssas.Common;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public interface ICubeProcessTesterFactory
    {
        ICubeProcessTester CreateSsas(IReadOnlyDatabaseOwner databaseOwner);
        ICubeProcessTester CreateTabular(IReadOnlyDatabaseOwner databaseOwner);
    }
}
