using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Serialization.Converters;
using ObmeDor.SerializationModel;

namespace ObmeDor.UI.Resources.Serialization.Converters
{
    /// <summary>
    /// Converts ScriptType to and from its serialization model SProcessScriptExecutionPhase; implemented by ScriptTypeConverter.
    /// </summary>
    public interface IScriptTypeConverter : ISerializationConverter<ScriptType, SProcessScriptExecutionPhase>
    {
    }
}
