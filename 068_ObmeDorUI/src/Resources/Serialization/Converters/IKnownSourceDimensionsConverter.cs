using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts KnownSourceDimensions to and from its serialization model SKnownSourceDimensions; implemented by KnownSourceDimensionsConverter.
    /// </summary>
    public interface IKnownSourceDimensionsConverter : ISerializationConverter<KnownSourceDimensions, SKnownSourceDimensions>
    {
    }
}
