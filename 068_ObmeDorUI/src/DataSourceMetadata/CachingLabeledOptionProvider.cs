/*
 * Wraps another option provider and memoizes option lists per data source. Static options pass
 * straight through and are only copied into a list. Dynamic options are cached under the data
 * source id plus the option key, and company options under the data source id plus a fixed
 * "Companies" key. Each cached list is built once through a thread-safe Lazy, and a load that
 * throws is evicted so a later call retries. Apart from that, entries stay for the lifetime of
 * this instance.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DataSources;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.Options;

namespace ObmeDor.UI.DataSourceMetadata
{
    public class CachingLabeledOptionProvider : IUnsafeLabeledOptionProvider
    {
        private readonly IUnsafeLabeledOptionProvider _innerProvider;

        public CachingLabeledOptionProvider(IUnsafeLabeledOptionProvider innerProvider)
        {
            _innerProvider = innerProvider;
            _optionsCache = new ConcurrentDictionary<DynamicOptionKey, Lazy<IReadOnlyList<LabeledOption>>>();
        }

        public IEnumerable<LabeledOption> GetOptions<TOption>(
            Pelvazo.DataSource.Api.Metadata.Model.ISettingOptions<TOption> options,
            IConfiguredDataSource dataSource)
        {
            return options.Match(
                staticOptions: staticOptions => GetStaticOptions(staticOptions, dataSource),
                dynamicOptions: dynamicOptions => GetDynamicOptions(dynamicOptions, dataSource),
                companyOptions: companyOptions => GetCompanyOptions(companyOptions, dataSource)
            );
        }

        private IReadOnlyList<LabeledOption> GetStaticOptions<TOption>(
            Pelvazo.DataSource.Api.Metadata.Model.StaticOptions<TOption> staticOptions,
            IConfiguredDataSource dataSource)
        {
            // ToList runs the inner enumeration now, so the caller gets a materialized list rather
            // than a deferred query.
            return _innerProvider.GetOptions<TOption>(staticOptions, dataSource).ToList();
        }

        private IReadOnlyList<LabeledOption> GetDynamicOptions<TOption>(
            Pelvazo.DataSource.Api.Metadata.Model.DynamicOptions<TOption> dynamicOptions,
            IConfiguredDataSource dataSource)
        {
            return GetCached(new DynamicOptionKey(dataSource.Id, dynamicOptions.Key),
                () => _innerProvider.GetOptions<TOption>(dynamicOptions, dataSource).ToList());
        }
        private IReadOnlyList<LabeledOption> GetCompanyOptions<TOption>(
            Pelvazo.DataSource.Api.Metadata.Model.CompanyOptions<TOption> companyOptions,
            IConfiguredDataSource dataSource)
        {
            // The key does not depend on the option itself, so all company option requests for one
            // data source share one entry.
            return GetCached(new DynamicOptionKey(dataSource.Id, "Companies"),
                () => _innerProvider.GetOptions<TOption>(companyOptions, dataSource).ToList());
        }

        private IReadOnlyList<LabeledOption> GetCached(DynamicOptionKey key, Func<IReadOnlyList<LabeledOption>> load)
        {
            // Under contention GetOrAdd may build more than one Lazy, but only the stored one is
            // returned. With isThreadSafe true, a single thread runs load while the others wait
            // for its result.
            var lazy = _optionsCache.GetOrAdd(key, _ => new Lazy<IReadOnlyList<LabeledOption>>(load, true));
            // A thread-safe Lazy keeps the exception from a failed load and rethrows it on every
            // later Value, so the entry is removed on failure. Removing the key-value pair through
            // ICollection deletes the entry only if it still holds this same Lazy, so a newer
            // entry added by another thread survives.
            try
            {
                return lazy.Value;
            }
            catch
            {
                ((ICollection<KeyValuePair<DynamicOptionKey, Lazy<IReadOnlyList<LabeledOption>>>>)_optionsCache).Remove(
                    new KeyValuePair<DynamicOptionKey, Lazy<IReadOnlyList<LabeledOption>>>(key, lazy));
                // A bare throw rethrows the original exception with its stack trace.
                throw;
            }
        }

        private readonly ConcurrentDictionary<DynamicOptionKey, Lazy<IReadOnlyList<LabeledOption>>> _optionsCache;

        /// <summary>
        /// Cache key: two keys match when both the data source id and the option key are equal, and
        /// the hash combines both so that equal keys hash alike.
        /// </summary>
        private class DynamicOptionKey
        {
            private readonly DomainObjectId _dataSourceId;
            private readonly string _optionKey;

            public DynamicOptionKey(DomainObjectId dataSourceId, string optionKey)
            {
                _dataSourceId = dataSourceId;
                _optionKey = optionKey;
            }

            private bool Equals(DynamicOptionKey other)
            {
                return _dataSourceId.Equals(other._dataSourceId) && string.Equals(_optionKey, other._optionKey);
            }

            public override bool Equals(object obj)
            {
                if (obj is null) return false;
                if (ReferenceEquals(this, obj)) return true;
                if (obj.GetType() != GetType()) return false;
                return Equals((DynamicOptionKey)obj);
            }

            public override int GetHashCode()
            {
                unchecked
                {
                    // unchecked lets the multiply by 397 wrap on overflow instead of throwing.
                    return (_dataSourceId.GetHashCode() * 397) ^ _optionKey.GetHashCode();
                }
            }
        }
    }
}
