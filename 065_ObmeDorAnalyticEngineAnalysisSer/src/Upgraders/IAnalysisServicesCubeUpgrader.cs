/*
 * Turns existing XMLA, starting from a given cube version, into upgraded XMLA text.
 */
using ObmeDor.Core.Cube;

namespace ObmeDor.AnalyticEngine.AnalysisServices.Upgraders
{
    public interface IAnalysisServicesCubeUpgrader
    {
        string UpgradeCube(CubeVersion startingVersion, string existingXmla);
    }
}
