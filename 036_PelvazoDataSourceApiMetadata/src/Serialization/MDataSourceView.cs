/*
 * Serialized view names: the source connection page or the source configuration page.
 */
using System.Xml.Serialization;

namespace Pelvazo.DataSource.Api.Metadata.Serialization
{
    public enum MDataSourceView
    {
        SourceConnectionPage,
        SourceConfigurationPage
    }
}
