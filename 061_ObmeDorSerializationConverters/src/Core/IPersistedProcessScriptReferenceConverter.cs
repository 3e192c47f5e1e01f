namespace ObmeDor.Serialization.Converters.Core;

using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts a reference to a process script to and from SProcessScriptReference; implemented by the modeller's
/// PersistedProcessScriptReferenceConverter (068), which knows the process script resources.
/// </summary>
public interface IPersistedProcessScriptReferenceConverter : ISerializationConverter<IMutableProcessScriptReferenceState, SProcessScriptReference>
{
}
