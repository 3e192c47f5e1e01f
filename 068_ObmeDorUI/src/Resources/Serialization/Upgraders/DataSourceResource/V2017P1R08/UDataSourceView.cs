/*
 * Internal view enum for this upgrade namespace; its only value is 0.
 */
namespace ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P1R08
{
    internal enum UDataSourceView
    {
        SourceConfigurationPage
    }
}
