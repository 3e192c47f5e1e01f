using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace ObmeDor.Core.IncrementalLoad
{
    /// <summary>
    /// Load mode chosen for a source table.
    /// </summary>
    [LocalizableEnum(typeof(SourceLoadTypeText))]
    [JavaScriptEnum("ObmeDor.Core.IncrementalLoad")]
    public enum SourceLoadType
    {
        /// <summary>
        /// Use the default behaviour: equivalent to one of the other options, chosen automatically.
        /// Typically this will be FullRefreshLoadType
        /// </summary>
        Auto,
        /// <summary>
        /// Loads only new or changed data, using the stored incremental state.
        /// </summary>
        Incremental,
        /// <summary>
        /// Used to force a full load when incremental load settings would otherwise be used
        /// </summary>
        FullRefresh,
        /// <summary>
        /// Used for testing
        /// </summary>
        Partitioned,
        /// <summary>
        /// Execute this load regardless of how many times the enclosing pipeline has run beforehand.
        /// </summary>
        OneTime
    }
}
