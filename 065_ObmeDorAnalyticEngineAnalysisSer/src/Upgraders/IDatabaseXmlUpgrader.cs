/*
 * Upgrades a database XElement in place and returns nothing.
 */
using System.Xml.Linq;

namespace ObmeDor.AnalyticEngine.AnalysisServices.Upgraders
{
    public interface IDatabaseXmlUpgrader
    {
        void Upgrade(
            XElement database
        );
    }
}
