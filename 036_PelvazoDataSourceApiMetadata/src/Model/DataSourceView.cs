/*
 * Two data-source views, marked with TypeScriptEnum for export.
 */
using Pelvazo.Attributes;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    [TypeScriptEnum("ObmeDor.UI")]
    public enum DataSourceView
    {
        SourceConnectionPage,
        SourceConfigurationPage
        
    }
}
