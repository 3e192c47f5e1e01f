namespace ObmeDor.UICommon.Validation;

/// <summary>
/// Runs a change to the model with validation stopped, and starts validating again once the change is made.
/// </summary>
public interface IValidationRunner
{
    void RunAndValidate(Action action);

    Task RunAndValidateAsync(Func<Task> action);
}
