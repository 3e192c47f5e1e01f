namespace ObmeDor.Serialization.Converters;

/// <summary>
/// Two-way mapping between a domain model type and its serialization model (how a model is saved).
/// </summary>
public interface ISerializationConverter<TDomainModel, TSerializationModel>
{
    TSerializationModel ToSerializationModel(TDomainModel domainModel);

    TDomainModel ToDomainModel(TSerializationModel serializationModel);
}
