using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Resources.SerializationModels;

/// <summary>
/// Converts from (generated) Models named *Serialized to their
/// associated handwritten domain specific Resource object.
/// </summary>
/// <typeparam name="TSerialized">
/// The client-specific model type (e.g., SlicerSerialized).
/// </typeparam>
public interface ISerializationResourceConverter<in TSerialized>
	where TSerialized : Resource
{
	/// <summary>
	/// Maps a generated *Serialized model back to its handwritten domain resource.
	/// </summary>
	GarmeFen.Core.Resources.Resource ToDomain(TSerialized serialized);
}
