using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;
using ObmeDor.UI.Resources.DomainReferences;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts IModelReferenceState to and from its serialization model SModelReference; implemented by PersistedModelReferenceConverter.
    /// </summary>
    public interface IPersistedModelReferenceConverter : ISerializationConverter<IModelReferenceState, SModelReference>
    {
    }
}
