/*
 * Settings for automatic loading. They hold optional created and modified date column names, a
 * deletes flag and an active data range.
 */
using Pelvazo.Attributes;

namespace ObmeDor.SerializationModel
{
    public class SAutoLoadSettings
    {
        [CanBeNull]
        public string? CreatedDateColumnName { get; set; }

        [CanBeNull]
        public string? ModifiedDateColumnName { get; set; }

        public bool HasDeletes { get; set; }

        public SActiveDataRange ActiveDataRange { get; set; }
    }
}
