namespace ObmeDor.ModelUpdating.Jobs
{
    /// <summary>
    /// Creates new instances of <see cref="RefreshAndUpdateDataSourceColumnsJob" />.
    /// </summary>
    public class RefreshAndUpdateDataSourceColumnsJobFactory
    {
        private IRefreshPipelinesAndUpdateDataSourceColumnsJobFactory _refreshPipelinesAndUpdateDataSourceColumnsJobFactory;
        private IUpdateDataSourceColumnRelationshipMappingsJobFactory _updateDataSourceColumnRelationshipMappingsJobFactory;

        /// <summary>
        /// Initializes a new instance of <see cref="RefreshAndUpdateDataSourceColumnsJobFactory" />.
        /// </summary>
        /// <param name="refreshPipelinesAndUpdateDataSourceColumnsJobFactory">Used to create <see cref="DependencyCycleCheckingRefreshPipelinesAndUpdateDataSourceColumnsJob" />.</param>
        /// <param name="updateDataSourceColumnRelationshipMappingsJobFactory">Used to create <see cref="UpdateAllDataSourceColumnRelationshipMappingsJob" />.</param>
        public RefreshAndUpdateDataSourceColumnsJobFactory(IRefreshPipelinesAndUpdateDataSourceColumnsJobFactory refreshPipelinesAndUpdateDataSourceColumnsJobFactory, IUpdateDataSourceColumnRelationshipMappingsJobFactory updateDataSourceColumnRelationshipMappingsJobFactory)
        {
            _refreshPipelinesAndUpdateDataSourceColumnsJobFactory = refreshPipelinesAndUpdateDataSourceColumnsJobFactory;
            _updateDataSourceColumnRelationshipMappingsJobFactory = updateDataSourceColumnRelationshipMappingsJobFactory;
        }

        /// <summary>
        /// Creates a new instance of <see cref="RefreshAndUpdateDataSourceColumnsJob" />.
        /// </summary>
        /// <param name="targetPipelinesProvider">A function which provides the target pipelines to refresh and update data source columns of.</param>
        /// <returns>An instance of <see cref="RefreshAndUpdateDataSourceColumnsJob" />.</returns>
        public IRefreshAndUpdateDataSourceColumnsJob CreateJob(IRefreshAndUpdateDataSourceColumnsConfiguration targetPipelinesProvider)
        {
            // The factory holds only shared dependencies; the target pipelines are supplied per
            // job, so one factory can create jobs for different targets.
            return new RefreshAndUpdateDataSourceColumnsJob(targetPipelinesProvider, _refreshPipelinesAndUpdateDataSourceColumnsJobFactory, _updateDataSourceColumnRelationshipMappingsJobFactory);
        }
    }
}
