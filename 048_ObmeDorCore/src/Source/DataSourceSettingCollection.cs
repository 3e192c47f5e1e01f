/*
 * Immutable set of data source settings plus the version they belong to, indexed by key for
 * lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;

namespace ObmeDor.Core.Source
{
    public class DataSourceSettingCollection : IDataSourceSettingCollection
    {
        private readonly IReadOnlyDictionary<string, IDataSourceSetting> _settings;

        public DataSourceSettingCollection(IEnumerable<IDataSourceSetting> settings, Version version)
        {
            // ToDictionary throws if two settings share a key or a key is null, so keys must be
            // unique.
            _settings = settings.ToDictionary(s => s.Key);

            Version = version;
        }

        public Version Version { get; }

        public IEnumerable<IDataSourceSetting> Settings => _settings.Values;

        public IDataSourceSetting GetSetting(string key) => _settings.Get(key);
    }
}
