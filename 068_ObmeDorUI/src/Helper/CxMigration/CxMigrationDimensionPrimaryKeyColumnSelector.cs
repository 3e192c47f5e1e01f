/*
 * Picks which of the dimension key attribute's key columns becomes the pipeline primary key. Key
 * columns are ranked: company or data source columns lowest, then columns matching an attribute,
 * then all others. The last column in that ranking is chosen.
 */
namespace ObmeDor.UI.Helper.CxMigration
{
    using System.Linq;

    using ObmeDor.MigrationAssistant.CubeModel;

    public class CxMigrationDimensionPrimaryKeyColumnSelector
    {
        private readonly AttributeInformationProvider    _attributeInfoProvider;
        private readonly DsvColumnInformationProvider    _dsvColumnInformationProvider;

        public CxMigrationDimensionPrimaryKeyColumnSelector(AttributeInformationProvider attributeInfoProvider, DsvColumnInformationProvider dsvColumnInformationProvider)
        {
            _attributeInfoProvider        = attributeInfoProvider;
            _dsvColumnInformationProvider = dsvColumnInformationProvider;
        }

        public string ChoosePrimaryKeyColumn()
        {
            var keyInfo = _attributeInfoProvider.FindKeyAttribute();

            if (keyInfo == null)
                return null;

            // OrderBy is stable, so among equally ranked columns the last one in KeyColumns wins.
            // For key columns [a column whose SpecialColumnType is CompanyFK, ItemId], with ItemId
            // matching no attribute, the priorities are 0 and 2, so ItemId is chosen. An empty
            // KeyColumns makes Last throw.
            return keyInfo.KeyColumns.OrderBy(KeyAttributePriority).Last();
        }

        private int KeyAttributePriority(string columnName)
        {
            if (IsCompanyOrDataSource(columnName))
                return 0;

            if (_attributeInfoProvider.FindMatchingAttribute(columnName) != null)
                return 1;

            return 2;
        }

        /// <summary>
        /// A column with no matching Dsv column counts as neither company nor data source.
        /// </summary>
        private bool IsCompanyOrDataSource(string columnName)
        {
            var matchingDsvColumn = _dsvColumnInformationProvider.FindMatchingDsvColumn(columnName);

            if (matchingDsvColumn == null)
                return false;

            return matchingDsvColumn.IsCompanyOrDataSource();
        }
    }
}
