/*
 * Converts a model reference to and from its serialized form by copying its resource id and name
 * directly, with no nested converters.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using ObmeDor.UI.Resources.DomainReferences;

namespace ObmeDor.UI.Resources.Serialization.Converters;

/// <summary>
/// The attribute asks the container for a new instance for each dependency; the class keeps no
/// fields between calls.
/// </summary>
[InstancePerDependency]
public class PersistedModelReferenceConverter :
    ReferenceTypeConverter<IModelReferenceState, SModelReference>,
    IPersistedModelReferenceConverter
{
    protected override SModelReference ToSerializationModelWhenNotNull(IModelReferenceState domainModel) => new()
    {
        ResourceId = domainModel.ResourceId,
        Name       = domainModel.Name
    };

    /// <summary>
    /// Builds the domain reference from just these two values, so a round trip keeps only the
    /// resource id and name.
    /// </summary>
    protected override IModelReferenceState ToDomainModelWhenNotNull(SModelReference serializationModel)
        => new ModelReferenceState(serializationModel.ResourceId, serializationModel.Name);
}
