/*
 * Internal control of validation runs: start a run and get it back, or stop the current one.
 */
namespace ObmeDor.UI.Validation
{
    internal interface IValidationRunManager
    {
        ValidationRun StartValidationRun();
        void StopCurrentRun();
    }
}
