/*
 * Log level passed to SearchAllResources on IResourceProvider.
 */
namespace GarmeFen.Core.Persistence
{
    public enum PersistenceLogLevel
    {
        Information,
        Debug
    }
}
