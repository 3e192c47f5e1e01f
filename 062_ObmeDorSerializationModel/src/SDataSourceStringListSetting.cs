/*
 * Data-source setting whose value is a list of strings.
 */
using System.Collections.Generic;

namespace ObmeDor.SerializationModel
{
    public class SDataSourceStringListSetting : ISDataSourceSetting
    {
        public string Key { get; set; } = null!;

        public List<string> Value { get; set; } = null!;
    }
}
