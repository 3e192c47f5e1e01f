namespace GarmeFen.Resources.CellSets.SerializationModel;

/// <summary>
/// Gets or sets the options used when serializing mdx query objects into a format (e.g., JSON or XML) they may be sent over-the-wire and deserialized by the client.
/// </summary>
public readonly record struct QuerySerializationOptions
{
    /// <summary>
    /// Determines whether all query part guids should be included in the serialized JSON/XML.
    /// </summary>
    public bool IncludeAllQueryPartGuids { get; init; }
}
