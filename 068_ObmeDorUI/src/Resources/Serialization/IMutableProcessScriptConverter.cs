using System.Linq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Serialization.Converters;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.SerializationModel;
using ObmeDor.UI.Resources.Serialization.Converters;

namespace ObmeDor.UI.Resources.Serialization
{
    /// <summary>
    /// Converts IMutableProcessScriptState to and from its serialization model SProcessScript; implemented by MutableProcessScriptConverter.
    /// </summary>
    public interface IMutableProcessScriptConverter : ISerializationConverter<IMutableProcessScriptState, SProcessScript>
    {
    }
}
