/*
 * Data-source setting whose value is a read-only list of caption and value string pairs.
 */
using System.Collections.Generic;

namespace ObmeDor.SerializationModel
{
    public class SDataSourceOptionedStringListSetting : ISDataSourceSetting
    {
        public string Key { get; set; } = null!;

        public IReadOnlyList<SOptionedString> Value { get; set; } = null!;
    }
}
