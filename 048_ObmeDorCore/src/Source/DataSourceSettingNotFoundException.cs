/*
 * Thrown when a setting key is looked up and not found; the message names the key.
 */
using System;

namespace ObmeDor.Core.Source
{
    public class DataSourceSettingNotFoundException : Exception
    {
        public DataSourceSettingNotFoundException(string settingKey) : base($"Could not find setting with key '{settingKey}'")
        {
        }
    }
}
