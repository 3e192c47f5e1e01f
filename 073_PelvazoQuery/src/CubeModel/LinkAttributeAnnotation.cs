namespace Pelvazo.Query.CubeModel
{
    /// <summary>
    /// The link template of a hierarchy, as the model publishes it in the dimension's annotation
    /// (JSON): its segments in order, each a literal text, a member property (column) or the member key.
    /// </summary>
    public class LinkAttributeAnnotation
    {
        public IReadOnlyList<LinkSegment> Segments { get; set; } = Array.Empty<LinkSegment>();
    }

    /// <summary>
    /// One segment of a link template.
    /// </summary>
    public class LinkSegment
    {
        public string Literal { get; set; }

        /// <summary>
        /// The member property whose value fills the segment, or null.
        /// </summary>
        public string ColumnRef { get; set; }

        /// <summary>
        /// The segment is filled with the member's key.
        /// </summary>
        public bool IsKey { get; set; }

        public T Match<T>(Func<string, T> literal, Func<string, T> column, Func<T> key) =>
            ColumnRef != null ? column(ColumnRef)
            : IsKey ? key()
            : literal(Literal ?? string.Empty);
    }
}
