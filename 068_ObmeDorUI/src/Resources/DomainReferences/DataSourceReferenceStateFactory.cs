/*
 * Records what is needed to point back at a configured data source later: its domain Id, the Id
 * value of the repository resource found for that Id, and its current name.
 */
namespace ObmeDor.UI.Resources.DomainReferences
{
    using ObmeDor.Core.Source;
    using ObmeDor.UI.Resources.Repository;

    public class DataSourceReferenceStateFactory : Core.DomainModel.IDataSourceReferenceStateFactory
    {
        private readonly IRepository repository;

        public DataSourceReferenceStateFactory(IRepository repository)
        {
            this.repository = repository;
        }

        /// <inheritdoc/>
        public IDataSourceReferenceState CreateReferenceState(IConfiguredDataSource dataSource)
        {
            // The repository lookup uses the data source's domain Id, and the resource's own Id is
            // then stored next to it in the state.
            var resource = repository.Resolve<DataSourceResource>(dataSource.Id);
            return new DataSourceReferenceState(dataSource.Id, resource.Id.Value, dataSource.Name);
        }
    }
}
