namespace GarmeFen.Core.Persistence.Sql
{
    /// <summary>
    /// Whether the resource history of a database keeps its XML compressed.
    /// </summary>
    public enum XmlCompressionStatus
    {
        Off,
        On,
    }
}
