/*
 * A progress tracker that also provides progress and accepts a message text.
 */
namespace GarmeFen.Resources.Resolutions
{
    public interface IMissingMembersProgressTracker : IProgressTracker, IProvidesProgress
    {
        void SetProgressMessage(string message);
    }
}
