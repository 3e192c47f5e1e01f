/*
 * Finds the measure whose SourceColumn equals a column name, using an exact, case-sensitive
 * comparison. It returns null when the measure group information is null or no measure matches.
 */
using System.Linq;
using ObmeDor.MigrationAssistant.CubeModel;

namespace ObmeDor.UI.Helper.CxMigration
{
    public class MeasureInformationProvider
    {
        private readonly CubeModelMeasureGroupInformation measureGroupInformation;

        public MeasureInformationProvider(CubeModelMeasureGroupInformation mgInfo)
        {
            this.measureGroupInformation = mgInfo;
        }

        public CubeModelMeasureInformation FindMatchingMeasure(string columnName) => measureGroupInformation
            ?.Measures.FirstOrDefault(m => m.SourceColumn == columnName);
    }
}
