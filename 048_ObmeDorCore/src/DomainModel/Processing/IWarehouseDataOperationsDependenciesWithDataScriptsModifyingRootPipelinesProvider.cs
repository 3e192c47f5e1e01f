namespace ObmeDor.Core.DomainModel.Processing
{
    /// <summary>
    /// Given a list of operations (load warehouse steps or data scripts), tracks down all dependencies of those operations, including those
    /// data scripts that modify dependent attributes of root pipelines
    /// </summary>
    public interface IWarehouseDataOperationsDependenciesWithDataScriptsModifyingRootPipelinesProvider
    {
        /// <summary>
        /// This also pulls in data scripts that modify attributes that root pipelines depend on.
        /// </summary>
        IWarehouseOperationNodes GetAllDependencyNodes(IWarehouseOperationNodes rootNodes);
    }
}
