/*
 * Makes sure the owner's tabular database exists before anything else uses it. When the server
 * already has a database by that name, nothing happens. Otherwise a database is added with its
 * name and ID both set to the owner's database name, the server's compatibility level and the
 * tabular metadata engine. It is sent to the server, and then the annotator creates its model.
 */
using Autofac.AttributeExtensions;
using Microsoft.AnalysisServices.Tabular;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.Ssas.Tabular
{
    /// <summary>
    /// Creates the owner's tabular database on the server when it is missing, with a model marked as the owner's.
    /// </summary>
    public interface ITabularCubeDatabaseCreator
    {
        void CreateDatabaseIfRequired(Server server, IReadOnlyDatabaseOwner databaseOwner);
    }

    [SingleInstance(As = new[] { typeof(ITabularCubeDatabaseCreator) })]
    public class TabularCubeDatabaseCreator : ITabularCubeDatabaseCreator
    {
        private readonly ITabularDatabaseAnnotator _databaseAnnotator;

        public TabularCubeDatabaseCreator(ITabularDatabaseAnnotator databaseAnnotator)
        {
            _databaseAnnotator = databaseAnnotator;
        }

        public void CreateDatabaseIfRequired(Server server, IReadOnlyDatabaseOwner databaseOwner)
        {
            // Only the name is checked, so an existing database is left unchanged.
            if (server.Databases.ContainsName(databaseOwner.DatabaseName))
            {
                return;
            }

            var database = server.Databases.Add(new Database
            {
                Name = databaseOwner.DatabaseName,
                ID = databaseOwner.DatabaseName,
                CompatibilityLevel = server.GetCompatibilityLevel(),
                StorageEngineUsed = Microsoft.AnalysisServices.StorageEngineUsed.TabularMetadata
            });
            // Update sends the new database to the server before the annotator creates its model
            // in it.
            database.Update();
            _databaseAnnotator.CreateModelWithPelvazoAnnotation(database, databaseOwner);
        }
    }
}
