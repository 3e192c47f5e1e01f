using System;

namespace ObmeDor.Tableau.Vizportal
{
    /// <summary>
    /// Indicates if a materialized view is refreshed incrementally or as a full refresh.
    /// </summary>
    [Serializable]
    public enum RefreshType
    {
        /// <summary>
        /// Zero is the default, so an unset refresh type means incremental.
        /// </summary>
        Incremental = 0,
        /// <summary>
        /// Full rebuilds the whole materialized view instead of applying changes only.
        /// </summary>
        Full = 1
    }
}
