/*
 * Abstract root of the six loader kinds. The XmlInclude list lets XmlSerializer read and write
 * each subtype through a LoaderInfo-typed member, so any new subtype must be listed here too.
 */
using System.Xml.Serialization;
using Pelvazo.Attributes;
using Pelvazo.Utilities;
using Pelvazo.DataSource.Api.Common.Schema;

namespace ObmeDor.UI.Resources
{
    [XmlInclude(typeof(FromDataSourceTableLoaderInfo))]
    [XmlInclude(typeof(FromDataSourceQueryLoaderInfo))]
    [XmlInclude(typeof(FromDateSettingsLoaderInfo))]
    [XmlInclude(typeof(FromDataEntryLoaderInfo))]
    [XmlInclude(typeof(FromPipelineLoaderInfo))]
    [XmlInclude(typeof(FromWarehouseQueryLoaderInfo))]
    public abstract class LoaderInfo
    {
    }
}
