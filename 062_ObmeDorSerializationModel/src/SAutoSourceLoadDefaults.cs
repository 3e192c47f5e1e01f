/*
 * Default names of the created and modified timestamp columns. Either name may be null.
 */
using Pelvazo.Attributes;

namespace ObmeDor.SerializationModel
{
    public class SAutoSourceLoadDefaults
    {
        [CanBeNull]
        public string? CreatedTimestampColumn { get; set; }

        [CanBeNull]
        public string? ModifiedTimestampColumn { get; set; }
    }
}
