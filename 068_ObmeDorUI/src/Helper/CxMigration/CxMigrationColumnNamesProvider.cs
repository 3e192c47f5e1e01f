/*
 * Turns a source column name into a display name for the migrated pipeline by looking it up in
 * cube metadata. GetColumnDisplayName tries candidates in a fixed order. First it tries the
 * dimension's key attribute, but only when the column is the one the primary key selector picks.
 * Then it tries any attribute matching the column, then any measure matching it. If none match, it
 * falls back to the column name itself. Whichever match is found supplies its caption when one is
 * set, otherwise its name.
 */
namespace ObmeDor.UI.Helper.CxMigration
{
    using ObmeDor.Core.DomainModel;
    using ObmeDor.MigrationAssistant.CubeModel;

    public class CxMigrationColumnNamesProvider
    {
        private readonly AttributeInformationProvider _attributeInfoProvider;
        private readonly MeasureInformationProvider   _measureInfoProvider;

        private readonly CxMigrationDimensionPrimaryKeyColumnSelector _primaryKeyColumnSelector;

        public CxMigrationColumnNamesProvider(AttributeInformationProvider attributeInfoProvider, MeasureInformationProvider measureInfoProvider, DsvColumnInformationProvider dsvColumnInfoProvider)
        {
            _attributeInfoProvider = attributeInfoProvider;
            _measureInfoProvider   = measureInfoProvider;

            _primaryKeyColumnSelector = new CxMigrationDimensionPrimaryKeyColumnSelector(_attributeInfoProvider, dsvColumnInfoProvider);
        }

        public DisplayName GetColumnDisplayName(string columnName)
        {
            // The selector is asked again on every call. It returns null when the dimension has no
            // key attribute, and in that case the key-attribute branch below finds nothing and the
            // lookup falls through to attributes and measures.
            var primaryKeyColumn = _primaryKeyColumnSelector.ChoosePrimaryKeyColumn();

            // Only the single chosen key column gets the key attribute's caption. Other columns of
            // a composite key are named through the ordinary attribute and measure lookups below.
            if (columnName == primaryKeyColumn)
            {
                var primaryKeyAttribute = _attributeInfoProvider.FindKeyAttribute();
                if (primaryKeyAttribute != null)
                {
                    return new DisplayName(primaryKeyAttribute.Caption ?? primaryKeyAttribute.Name);
                }
            }

            var attributeInfo = FindMatchingAttribute(columnName);
            if (attributeInfo != null)
            {
                return new DisplayName(attributeInfo.Caption ?? attributeInfo.Name);
            }

            var measureInfo = FindMatchingMeasure(columnName);
            if (measureInfo != null)
            {
                return new DisplayName(measureInfo.Caption ?? measureInfo.Name);
            }

            // Nothing in the metadata matches, so the raw name is shown unchanged; for example,
            // "Amount" stays "Amount".
            return new DisplayName(columnName);
        }

        private CubeModelAttributeInformation FindMatchingAttribute(string columnName) => _attributeInfoProvider.FindMatchingAttribute(columnName);

        private CubeModelMeasureInformation FindMatchingMeasure(string columnName) => _measureInfoProvider.FindMatchingMeasure(columnName);
    }
}
