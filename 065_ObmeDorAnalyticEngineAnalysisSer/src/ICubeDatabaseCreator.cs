/*
 * Creates the database for a database owner on the given AMO Server when it is required.
 */
using Microsoft.AnalysisServices;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public interface ICubeDatabaseCreator
    {
        void CreateDatabaseIfRequired(Server server, IReadOnlyDatabaseOwner databaseOwner);
    }
}
