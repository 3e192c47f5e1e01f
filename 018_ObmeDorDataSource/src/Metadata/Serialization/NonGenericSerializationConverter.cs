/*
 * Wraps a typed metadata converter behind an object-based interface, so callers can convert
 * without knowing the model types at compile time.
 */
namespace ObmeDor.DataSource.Metadata.Serialization;

public class NonGenericSerializationConverter<TDomainModel, TSerializationModel>(IMetadataSerializationConverter<TDomainModel, TSerializationModel> converter) : INonGenericSerializationConverter
{
    private readonly IMetadataSerializationConverter<TDomainModel, TSerializationModel> _converter = converter;

    /// <summary>
    /// The cast throws InvalidCastException when a non-null argument is not of the domain model
    /// type.
    /// </summary>
    public object? ToSerializationModel(object? domainModel)
        => _converter.ToSerializationModel((TDomainModel?)domainModel);

    public object? ToDomainModel(object? serializationModel)
        => _converter.ToDomainModel((TSerializationModel?)serializationModel);
}
