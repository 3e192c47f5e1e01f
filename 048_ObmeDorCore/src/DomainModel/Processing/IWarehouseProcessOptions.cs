namespace ObmeDor.Core.DomainModel.Processing
{
    /// <summary>
    /// Options for warehouse processing; ProcessWarehouse false simulates a run, so the other flags
    /// describe what would happen.
    /// </summary>
    public interface IWarehouseProcessOptions : IProcessOptionsBase
    {
        /// <summary>
        /// True or false to control whether an alias swap should occur, i.e. publish
        /// or make warehouse queryable is one meaning of this.
        /// </summary>
        bool PublishWarehouse { get; }

        /// <summary>
        /// True or false to control whether you want to re-migrate source data into your
        /// warehouse.
        /// </summary>
        bool MigrateSourceData { get; }

        /// <summary>
        /// Controls whether a pipeline should be reprocessed if it has already
        /// run to completion in the same processing run. 
        /// </summary>
        bool SkipPreviouslyMigratedPipelines { get; }

        /// <summary>
        /// Unlike the documented flags around it, this one has no stated meaning beyond its name.
        /// </summary>
        bool ExcludeDependencies { get; }

        /// <summary>
        /// True or false to control whether you want the data output by a query
        /// precomputed and saved to the warehouse.
        /// </summary>
        bool MaterializeResult { get; }

        /// <summary>
        /// True or false to either run your warehouse model queries when true
        /// or otherwise false if you just want to simulate a process without any
        /// actual warehouse processing taking place.
        /// </summary>
        bool ProcessWarehouse { get; }

        /// <summary>
        /// Represents the number that pipelines can be processed in parallel.
        /// </summary>
        int MaxParallelMaterializeResult { get; }


        /// <summary>
        /// Represents the number of source data pipelines that can be processed in parallel.
        /// </summary>
        int MaxParallelMaterializeSource { get; }
    }
}
