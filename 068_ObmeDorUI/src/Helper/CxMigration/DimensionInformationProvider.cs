/*
 * Finds the cube dimension whose DsvTableId equals a given table id, using tableId.Equals. It
 * returns the first match in the order of the Dimensions collection, or null when no dimension
 * matches.
 */
using System.Linq;
using ObmeDor.MigrationAssistant.CubeModel;
using ObmeDor.MigrationAssistant.CubeSettings;

namespace ObmeDor.UI.Helper.CxMigration
{
    public class DimensionInformationProvider
    {
        private readonly CubeModelInformation cubeModelInformation;
        
        public DimensionInformationProvider(CubeModelInformation cubeModelInformation)
        {
            this.cubeModelInformation = cubeModelInformation;
        }

        public CubeModelDimensionInformation GetDimensionInformationForTable(CxTableId tableId) => cubeModelInformation.Dimensions.FirstOrDefault(d => DimensionRefersToTable(d, tableId));

        private static bool DimensionRefersToTable(CubeModelDimensionInformation dimension, CxTableId tableId) => tableId.Equals(dimension.DsvTableId);
    }
}
