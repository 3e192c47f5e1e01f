namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// A drop (or click) on a query designer placeholder, as the client sends it (client JSON):
    /// what was dragged (Source with its tab ids or resource ids), from which placeholder, and
    /// where it landed (target placeholder, tabs and position).
    /// </summary>
    public partial class TabDropInfo : IResourceDropInfo
    {
        public TabDropSource Source { get; set; }

        /// <summary>
        /// Ids of the dragged tabs (when Source is a placeholder).
        /// </summary>
        public IEnumerable<Guid> SourceIds { get; set; }

        /// <summary>
        /// Ids of the dragged resources (when Source is an explorer).
        /// </summary>
        public IEnumerable<Guid> ResourceIds { get; set; }

        public Guid? SourcePlaceholderId { get; set; }

        public string SourcePlaceholderClientId { get; set; }

        public string SourcePlaceholderStatePocketKey { get; set; }

        public TabDropTarget TargetType { get; set; }

        public Guid TargetPlaceholderId { get; set; }

        public string TargetPlaceholderClientId { get; set; }

        public string TargetPlaceholderStatePocketKey { get; set; }

        public IEnumerable<Guid> TargetTabIds { get; set; }

        public TabTargetLocation TargetTabLocation { get; set; }

        /// <summary>
        /// The mouse button that dragged (2: right button).
        /// </summary>
        public int MouseButton { get; set; }

        public bool PreferCopy { get; set; }
    }
}
