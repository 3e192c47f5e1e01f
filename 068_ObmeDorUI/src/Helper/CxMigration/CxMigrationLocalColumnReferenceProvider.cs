/*
 * Builds a local column reference from a source column name. The name serves as both column id and
 * database name, while the display name comes from the column names provider.
 */
namespace ObmeDor.UI.Helper.CxMigration
{
    using ObmeDor.Core.DomainModel;
    using ObmeDor.Core.DomainModel.Pipelines;
    using ObmeDor.Core.Relational;

    public class CxMigrationLocalColumnReferenceProvider
    {
        private readonly CxMigrationColumnNamesProvider _columnNamesProvider;

        public CxMigrationLocalColumnReferenceProvider(CxMigrationColumnNamesProvider columnNamesProvider)
        {
            _columnNamesProvider = columnNamesProvider;
        }

        public ILocalColumnReference CreateColumnReference(string columnName)
        {
            // The explicit cast turns the DisplayName back into a string before it is wrapped
            // again below.
            string columnDisplayName = (string)_columnNamesProvider.GetColumnDisplayName(columnName);

            return new LocalColumnReference(new ColumnId(columnName), new DisplayName(columnDisplayName), new DatabaseName(columnName));
        }
    }
}
