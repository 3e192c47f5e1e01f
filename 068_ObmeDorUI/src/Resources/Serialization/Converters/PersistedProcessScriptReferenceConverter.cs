/*
 * Maps a mutable process script reference to and from SProcessScriptReference. The domain Id is
 * stored as DomainId alongside ResourceId and Name, which pass through unchanged.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Serialization.Converters;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;
using ObmeDor.UI.Resources.DomainReferences;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Registered as one shared instance under IPersistedProcessScriptReferenceConverter, and it
    /// has no dependencies.
    /// </summary>
    [SingleInstance(As = new[] {typeof(IPersistedProcessScriptReferenceConverter)})]
    public class PersistedProcessScriptReferenceConverter
        : ReferenceTypeConverter<IMutableProcessScriptReferenceState, SProcessScriptReference>,
            IPersistedProcessScriptReferenceConverter
    {
        protected override SProcessScriptReference ToSerializationModelWhenNotNull(IMutableProcessScriptReferenceState domainModel)
        {
            return new SProcessScriptReference
            {
                ResourceId = domainModel.ResourceId,
                DomainId = domainModel.Id,
                Name = domainModel.Name
            };
        }

        // The stored DomainId is re-wrapped in DomainObjectId. The constructor takes the id first,
        // then ResourceId, then Name, which differs from the initializer order used in the
        // opposite direction.
        protected override IMutableProcessScriptReferenceState ToDomainModelWhenNotNull(SProcessScriptReference serializationModel)
        {
            return new MutableProcessScriptReferenceState(new DomainObjectId(serializationModel.DomainId), serializationModel.ResourceId, serializationModel.Name);
        }
    }
}
