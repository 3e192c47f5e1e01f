namespace ObmeDor.DataSource.Metadata.Serialization;

/// <summary>
/// Provides API to convert metadata model between domain and serialization models (applicable for version control).
/// </summary>
/// <typeparam name="TDomainModel">Domain model.</typeparam>
/// <typeparam name="TSerializationModel">Model after serialization.</typeparam>
public interface IMetadataSerializationConverter<TDomainModel, TSerializationModel>
{
    /// <summary>
    /// Converts domain models into serialization models before Version Control write.
    /// </summary>
    /// <param name="domainModel">DataSource model.</param>
    /// <returns>DataSource model prepared for serialization.</returns>
    /// <remarks>Returns null if root null.</remarks>
    TSerializationModel ToSerializationModel(TDomainModel domainModel);

    /// <summary>
    /// Converts serialization model to the domain model.
    /// </summary>
    /// <param name="serializationModel">DataSource model after serialization.</param>
    /// <returns>Domain.</returns>
    /// <remarks>Returns null if root null.</remarks>
    TDomainModel ToDomainModel(TSerializationModel serializationModel);
}
