/*
 * On-load handler that does nothing, for use where no load-time work is needed.
 */
namespace GarmeFen.Core.Resources;

public class NullResourceOnLoaderHandler : IResourceOnLoadHandler
{
    public void HandleOnLoad(Resource resource) { }
}
