namespace ObmeDor.SerializationModel;

public enum SStorageEngine
{
    /// <summary>Semantic layer unknown or undefined</summary>
    None,

    /// <summary>
    /// Values follow declaration order after None (0).
    /// </summary>
    Ssas,
    Tabular,

    Vertica
}
