namespace ObmeDor.UI.Resources.Serialization
{
    using ObmeDor.Serialization.Converters;
    using ObmeDor.SerializationModel;

    /// <summary>
    /// Converts a domain object to and from its type name plus property list (STypeProperties);
    /// implemented by TypePropertiesConverter.
    /// </summary>
    public interface ITypePropertiesConverter<TDomainModel> : ISerializationConverter<TDomainModel, STypeProperties>
    {
    }
}
