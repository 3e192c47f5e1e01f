using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.DataSource
{
    /// <summary>
    /// We keep track of which view a particular DataSource is active or shown in.
    /// </summary>
    [TypeScriptEnum("ObmeDor.UI")]
    public enum DataSourceView
    {
        /// <summary>
        /// The data source is shown on the connection page.
        /// </summary>
        SourceConnectionPage,
        /// <summary>
        /// The data source is shown on the configuration page.
        /// </summary>
        SourceConfigurationPage
    }
}
