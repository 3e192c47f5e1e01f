/*
 * Lists the NuGet feed modes that the feed mode setting can hold, from Development through
 * Production.
 */
namespace ObmeDor.UI.NuGet
{
    public enum NugetFeedMode
    {
        Development,
        Nightly,
        Staging,
        Production
    }
}
