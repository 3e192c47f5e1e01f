/*
 * Creates a Resource subtype; the new() constraint requires a public parameterless constructor.
 */
namespace GarmeFen.Core.Resources
{
	public interface IResourceFactory
	{
		T Create<T>() where T : Resource, new();
	}
}
