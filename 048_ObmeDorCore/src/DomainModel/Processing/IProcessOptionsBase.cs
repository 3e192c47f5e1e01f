using ObmeDor.Core.IncrementalLoad;

namespace ObmeDor.Core.DomainModel.Processing
{
    /// <summary>
    /// Load type shared by warehouse, maintenance and cube options.
    /// </summary>
    public interface IProcessOptionsBase
    {
        /// <summary>
        /// Controls whether an incremental / partial / full data load is applied.
        /// </summary>
        ProcessDataLoadType ProcessDataLoadType { get; }
    }
}
