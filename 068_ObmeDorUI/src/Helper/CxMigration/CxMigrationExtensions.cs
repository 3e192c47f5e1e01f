/*
 * Classifies Dsv columns by their SpecialColumnType string, using exact, case-sensitive
 * comparisons.
 */
namespace ObmeDor.UI.Helper.CxMigration
{
    using ObmeDor.MigrationAssistant.CubeModel;

    public static class CxMigrationExtensions
    {
        /// <summary>
        /// True for the four company, relationship company, data source and partition key types;
        /// the primary key selector ranks such columns lowest.
        /// </summary>
        public static bool IsCompanyOrDataSource(this CubeModelDsvColumnInformation dsvColumn)
        {
            return dsvColumn.SpecialColumnType == "CompanyFK" ||
                   dsvColumn.SpecialColumnType == "RelationshipCompanyFK" ||
                   dsvColumn.SpecialColumnType == "DataSourceId" ||
                   dsvColumn.SpecialColumnType == "PartitionFK";
        }

        public static bool IsCompanyName(this CubeModelDsvColumnInformation dsvColumn)
        {
            return dsvColumn.SpecialColumnType == "CompanyFKName";
        }
    }
}
