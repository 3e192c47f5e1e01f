using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace ObmeDor.Core.IncrementalLoad
{
    /// <summary>
    /// Load mode for a whole process run, which can override the load settings of individual
    /// tables.
    /// </summary>
    [LocalizableEnum(typeof(ProcessDataLoadTypeText))]
    [JavaScriptEnum("ObmeDor.Core.IncrementalLoad")]
    public enum ProcessDataLoadType
    {
        /// <summary>
        /// Use incremental load options specified on individual tables
        /// </summary>
        Default,
        /// <summary>
        /// Do incremental load whenver this is possible and metadata exists to support it, even if the called did not request
        /// an incremental load
        /// </summary>
        Quick,
        /// <summary>
        /// Load everything regardless as to whether there is metadata to support incremental loads, whether any incremental 
        /// options have been turned on.
        /// </summary>
        FullRefresh
    }
}
