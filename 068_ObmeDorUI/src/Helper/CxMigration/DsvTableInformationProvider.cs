/*
 * Finds the DSV table entry whose TableId equals a given table id, using tableId.Equals. It
 * returns the first match in the order of the Tables collection, or null when no entry matches.
 */
using System.Linq;
using ObmeDor.MigrationAssistant.CubeModel;
using ObmeDor.MigrationAssistant.CubeSettings;

namespace ObmeDor.UI.Helper.CxMigration
{
    public class DsvTableInformationProvider
    {
        private readonly CubeModelInformation cubeModelInformation;
        
        public DsvTableInformationProvider(CubeModelInformation cubeModelInformation)
        {
            this.cubeModelInformation = cubeModelInformation;
        }

        public CubeModelDsvTableInformation GetDsvInformationForTable(CxTableId tableId)
        {
            return cubeModelInformation.Tables.FirstOrDefault(d => DsvTableRefersToTable(d, tableId));
        }

        private static bool DsvTableRefersToTable(CubeModelDsvTableInformation dsvTable, CxTableId tableId) => tableId.Equals(dsvTable.TableId);
    }
}
