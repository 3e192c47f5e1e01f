/*
 * The serialized license level, which has only Free, Standard and Advanced.
 */
using System.Xml.Serialization;

namespace Pelvazo.DataSource.Api.Metadata.Serialization
{
    public enum MLicenseLevel
    {
        Free,
        Standard,
        Advanced
    }
}
