/*
 * Makes sure a database named after the owner exists on the server. If a lookup by that name finds
 * one, nothing happens. Otherwise the database is added, sent to the server with Update, and then
 * given a data source by the annotator.
 */
using Microsoft.AnalysisServices;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public class CubeDatabaseCreator : ICubeDatabaseCreator
    {
        private readonly IDatabaseAnnotator _databaseAnnotator;

        public CubeDatabaseCreator(IDatabaseAnnotator databaseAnnotator)
        {
            _databaseAnnotator = databaseAnnotator;
        }

        public void CreateDatabaseIfRequired(Server server, IReadOnlyDatabaseOwner databaseOwner)
        {
            // The found database is disposed when the using block ends, whether or not creation
            // follows.
            using (var db = server.Databases.FindByName(databaseOwner.DatabaseName))
            {
                if (db != null)
                {
                    return;
                }
            }
            CreateDatabaseWithDefaultDataSource(server, databaseOwner);
        }

        private void CreateDatabaseWithDefaultDataSource(Server server, IReadOnlyDatabaseOwner databaseOwner)
        {
            using var databaseCollectionItem = server.Databases.Add(databaseOwner.DatabaseName);
            // Update sends the new database to the server before the annotator adds its data
            // source to it.
            databaseCollectionItem.Update();
            _databaseAnnotator.CreateDataSourceWithPelvazoAnnotation(databaseCollectionItem, databaseOwner);
        }
    }
}
