/*
 * Base for converters between class-typed models. The public methods answer null with null and
 * pass every non-null value to the subclass, so the WhenNotNull overrides never see null.
 */
namespace ObmeDor.Serialization.Converters;

using System.Diagnostics.CodeAnalysis;

public abstract class ReferenceTypeConverter<TDomainModel, TSerializationModel> :
    ISerializationConverter<TDomainModel, TSerializationModel> where TDomainModel : class
                                                                where TSerializationModel : class
{
    protected abstract TSerializationModel ToSerializationModelWhenNotNull(TDomainModel domainModel);
    protected abstract TDomainModel ToDomainModelWhenNotNull(TSerializationModel serializationModel);

    /// <summary>
    /// NotNullIfNotNull tells the compiler the result is non-null whenever domainModel is, so
    /// callers need no null check. The string must match the parameter name.
    /// </summary>
    [return: NotNullIfNotNull("domainModel")]
    public TSerializationModel? ToSerializationModel(TDomainModel? domainModel) =>
        domainModel is null ? null : ToSerializationModelWhenNotNull(domainModel);

    [return: NotNullIfNotNull("serializationModel")]
    public TDomainModel? ToDomainModel(TSerializationModel? serializationModel) =>
        serializationModel is null ? null : ToDomainModelWhenNotNull(serializationModel);
}
