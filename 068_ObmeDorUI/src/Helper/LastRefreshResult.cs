/*
 * Lists the three last refresh outcomes that IPicklistRefreshStatusStore reports as a nullable
 * value.
 */
namespace ObmeDor.UI.Helper;

public enum LastRefreshResult {
    Successful,
    Failed,
    TimedOut
}
