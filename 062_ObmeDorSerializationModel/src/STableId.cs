namespace ObmeDor.SerializationModel;

/// <summary>
/// Both parts are nullable, so a table may be identified without a schema.
/// </summary>
public class STableId
{
    public string? Schema { get; set; }

    /// <summary>
    /// Table name.
    /// </summary>
    public string? Table { get; set; }
}
