/*
 * Base for converters between reference-type domain models and serialization models. It maps null
 * to null in both directions and hands only non-null values to the two abstract methods that
 * subclasses implement.
 */
namespace ObmeDor.DataSource.Metadata.Serialization;

public abstract class MetadataReferenceTypeConverter<TDomainModel, TSerializationModel> : IMetadataSerializationConverter<TDomainModel, TSerializationModel>
    where TDomainModel : class
    where TSerializationModel : class
{
    public TSerializationModel? ToSerializationModel(TDomainModel? domainModel)
    {
        if (domainModel is null)
        {
            return null;
        }

        return ToSerializationModelWhenNotNull(domainModel);
    }

    public TDomainModel? ToDomainModel(TSerializationModel? serializationModel)
    {
        if (serializationModel is null)
        {
            return null;
        }

        return ToDomainModelWhenNotNull(serializationModel);
    }

    /// <summary>
    /// Implementations can assume a non-null argument, because the public methods return null
    /// before calling these.
    /// </summary>
    protected abstract TSerializationModel ToSerializationModelWhenNotNull(TDomainModel domainModel);

    protected abstract TDomainModel ToDomainModelWhenNotNull(TSerializationModel serializationModel);
}
