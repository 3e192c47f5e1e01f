/*
 * Finds the measure group whose DsvTableId equals a given table id, using tableId.Equals. It
 * returns the first match in the order of the MeasureGroups collection, or null when no measure
 * group matches.
 */
using System.Linq;
using ObmeDor.MigrationAssistant.CubeModel;
using ObmeDor.MigrationAssistant.CubeSettings;

namespace ObmeDor.UI.Helper.CxMigration
{
    public class MeasureGroupInformationProvider
    {
        private readonly CubeModelInformation cubeModelInformation;

        public MeasureGroupInformationProvider(CubeModelInformation cubeModelInformation)
        {
            this.cubeModelInformation = cubeModelInformation;
        }

        public CubeModelMeasureGroupInformation GetMeasureGroupInformationForTable(CxTableId tableId) => cubeModelInformation.MeasureGroups.FirstOrDefault(mg => MeasureGroupRefersToTable(mg, tableId));

        private static bool MeasureGroupRefersToTable(CubeModelMeasureGroupInformation measureGroup, CxTableId tableId) => tableId.Equals(measureGroup.DsvTableId);
    }
}
