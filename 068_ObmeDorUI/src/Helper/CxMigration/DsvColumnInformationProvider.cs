/*
 * Finds a column by name in one DSV table. The comparison is exact and case-sensitive. It returns
 * null when the table information is null or no column matches, and the first match when several
 * share a name.
 */
using System.Linq;
using ObmeDor.MigrationAssistant.CubeModel;

namespace ObmeDor.UI.Helper.CxMigration
{
    public class DsvColumnInformationProvider
    {
        private readonly CubeModelDsvTableInformation dsvTableInfo;

        public DsvColumnInformationProvider(CubeModelDsvTableInformation dsvTableInfo)
        {
            this.dsvTableInfo = dsvTableInfo;
        }

        public CubeModelDsvColumnInformation FindMatchingDsvColumn(string columnName) => dsvTableInfo
            ?.DsvColumns.FirstOrDefault(c => c.ColumnName == columnName);
    }
}
