/*
 * Progress counter: set the total, then increment step by step.
 */
namespace GarmeFen.Resources.Resolutions
{
    public interface IProgressTracker
    {
        void InitializeProgress(int total);
        void IncrementProgress();
    }
}
