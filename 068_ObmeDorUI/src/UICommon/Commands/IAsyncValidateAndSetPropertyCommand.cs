namespace ObmeDor.UICommon.Commands;

/// <summary>
/// Builds a view model and sets one named property on it, with validation stopped during the change.
/// </summary>
public interface IAsyncValidateAndSetPropertyCommand
{
    Task Execute<T>(Func<Task<T>> createTarget, string propertyName, string propertyValue);
}
