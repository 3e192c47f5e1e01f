/*
 * The serialized choice between static and dynamic options; company options have no value here.
 */
using System.Xml.Serialization;

namespace Pelvazo.DataSource.Api.Metadata.Serialization
{
    public enum MDataSourceOptionsType
    {
        Static, 
        Dynamic
    }
}
