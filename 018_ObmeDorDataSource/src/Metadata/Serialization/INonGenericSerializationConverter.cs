namespace ObmeDor.DataSource.Metadata.Serialization;

/// <summary>
/// Provides non-generic serialization converter API.
/// </summary>
public interface INonGenericSerializationConverter
{
    /// <summary>
    /// Converts domain model to serialization.
    /// </summary>
    /// <param name="domainModel">Domain model.</param>
    /// <returns>Serialization model.</returns>
    object? ToSerializationModel(object? domainModel);

    /// <summary>
    /// Converts serialization model to domain model.
    /// </summary>
    /// <param name="serializationModel">Serialization model.</param>
    /// <returns>Root domain.</returns>
    object? ToDomainModel(object? serializationModel);
}
