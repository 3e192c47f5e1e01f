using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Resources.SerializationModels;

/// <summary>
/// Converts from a domain-specific Resource object.
/// </summary>
/// <typeparam name="TResource">
/// The domain-specific handwritten Resource type.
/// </typeparam>
public interface IDomainResourceConverter<in TResource>
	where TResource : GarmeFen.Core.Resources.Resource
{
	/// <summary>
	/// Maps a handwritten domain resource to its generated serialized model.
	/// </summary>
	Resource ToSerialized(TResource domain);
}
