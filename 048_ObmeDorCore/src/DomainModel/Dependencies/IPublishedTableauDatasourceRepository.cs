/*
 * Stores, per repository id, the Tableau data source that was pushed and the last processed
 * timestamp recorded at refresh. Initialize comes first; Pushed and Retrieve save and read the
 * pushed data source, and Refreshed and LastProcessedTimestamp do the same for the timestamp.
 */
using System;
using Pelvazo.Collections;
using ObmeDor.Tableau;
using ObmeDor.Tableau.Server;

namespace ObmeDor.Core.DomainModel.Dependencies;

public interface IPublishedTableauDatasourceRepository
{
    void Initialize();
    PushedDatasource Retrieve(RepositoryId oldRepoId);
    void Pushed(RepositoryId oldRepoId, PushedDatasource dataSource);
    void Refreshed(RepositoryId repositoryId, Maybe<DateTime> lastProcessedTimestamp);
    Maybe<DateTime> LastProcessedTimestamp(RepositoryId repositoryId);
}
