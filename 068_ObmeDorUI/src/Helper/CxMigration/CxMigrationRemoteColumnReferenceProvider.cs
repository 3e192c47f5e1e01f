/*
 * Creates remote column references by building the local reference for the name first and then
 * copying its id, display name and database name, so both kinds describe a column identically.
 */
namespace ObmeDor.UI.Helper.CxMigration
{
    using ObmeDor.Core.DomainModel.Pipelines;

    public class CxMigrationRemoteColumnReferenceProvider
    {
        private readonly CxMigrationLocalColumnReferenceProvider _localColumnReferenceProvider;

        public CxMigrationRemoteColumnReferenceProvider(CxMigrationColumnNamesProvider columnNamesProvider)
        {
            // Each instance wraps its own local provider around the given names provider.
            _localColumnReferenceProvider = new CxMigrationLocalColumnReferenceProvider(columnNamesProvider);
        }

        public IRemoteColumnReference CreateColumnReference(string columnName)
        {
            var localColumnReference = _localColumnReferenceProvider.CreateColumnReference(columnName);

            return new RemoteColumnReference(localColumnReference.ColumnId, localColumnReference.Name, localColumnReference.DatabaseName);
        }
    }
}
