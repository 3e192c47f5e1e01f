namespace GarmeFen.Core.Persistence
{
    /// <summary>
    /// Describes how a save relates to earlier history; CreateNew is the default in SaveResource.
    /// </summary>
    public enum ResourceRevision
    {
        /// <summary>
        /// Set after a complete deep copy.
        /// </summary>
        CreateNew,

        /// <summary>
        /// Set when a destination is replaced.
        /// </summary>
        Replace,

        /// <summary>
        /// Set after a normal save.
        /// </summary>
        Amend,

        /// <summary>
        /// A save that names no revision (068's Repository default).
        /// </summary>
        NoRevision
    }
}
