namespace ObmeDor.UI.Resources.DomainReferences
{
    using ObmeDor.Core.DomainModel;
    using ObmeDor.Core.Source;

    /// <summary>
    /// Reference to a data source from any source that does not require extracing the data source from the datastore
    /// </summary>
    public class DataSourceInstanceReference : IDataSourceReference
    {
        /// <summary>
        /// Resolve always returns this same instance, so changes made through it are seen by every
        /// holder of this reference.
        /// </summary>
        private readonly IConfiguredDataSource dataSource;

        public DataSourceInstanceReference(IConfiguredDataSource dataSource)
        {
            this.dataSource = dataSource;
        }

        /// <inheritdoc/>
        public DomainObjectId Id => dataSource.Id;

        /// <inheritdoc/>
        public IConfiguredDataSource Resolve()
        {
            return dataSource;
        }

        /// <inheritdoc/>
        public bool IsValid => true;

        public string Name => dataSource.Name;
    }
}
