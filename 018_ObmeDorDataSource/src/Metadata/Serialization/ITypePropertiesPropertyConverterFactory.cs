namespace ObmeDor.DataSource.Metadata.Serialization;

/// <summary>
/// Provides factory to create properly configured converters for transformation of data source model into serialization model and vice versa.
/// Targeted on properties with type name.
/// </summary>
public interface ITypePropertiesPropertyConverterFactory
{
    /// <summary>
    /// Creates property converter.
    /// </summary>
    /// <returns>Property converter.</returns>
    INonGenericSerializationConverter CreatePropertyConverter();
}
