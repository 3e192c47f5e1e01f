/*
 * Recreate takes no input and returns only a bool.
 */
namespace GarmeFen.Core.Persistence.Sql
{
    public interface IResourceHistoryCreator
    {
        bool Recreate();
    }
}
