namespace ObmeDor.UI.Helper;

/// <summary>
/// The outcome of a warehouse upgrade: whether it succeeded and, when it did not, why. Written from its
/// callers (the solution upgrade completer and the organization warehouse upgrader log it; the model
/// warehouse controller returns it to the client).
/// </summary>
public record WarehouseUpgradeResult(bool WasSuccessful, string ErrorMessage);
