/*
 * Data-source setting pairing a string key with a DateTime value.
 */
using System;

namespace ObmeDor.SerializationModel
{
    public class SDataSourceDateTimeSetting : ISDataSourceSetting
    {
        public string Key { get; set; } = null!;

        public DateTime Value { get; set; }
    }
}
