/*
 * The serialized initial selection, with the same two values as the list initial selection.
 */
using System.Xml.Serialization;

namespace Pelvazo.DataSource.Api.Metadata.Serialization
{
    public enum MInitializeSelection
    {
        First,
        All
    }
}
