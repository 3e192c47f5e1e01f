/*
 * Single-method contract that clears sensitive information from one Resource.
 */
namespace GarmeFen.Core.Resources
{
	public interface ISensitiveInfoCleaner
	{
		void Clean(Resource resource);
	}
}
