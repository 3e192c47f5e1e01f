/*
 * The serialized counterpart of the two processor architectures, X86 and X64.
 */
using System.Xml.Serialization;

namespace Pelvazo.DataSource.Api.Metadata.Serialization
{
    public enum MSupportedProcessorArchitecture
    {
        X86,
        X64
    }
}
