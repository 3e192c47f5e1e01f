/*
 * Starts background validation of view state, or stops it.
 */
namespace ObmeDor.UI.Validation
{
    public interface IViewStateValidationManager
    {
        void Stop();
        void ValidateInBackground();
    }
}
