/*
 * Stores one fixed set of dependency keys, cache keys, a connection flag and an OAuth flag. On
 * each Create call it puts them into a new DynamicOptions together with the setting key it was
 * given.
 */
using System.Collections.Generic;
using Pelvazo.DataSource.Api.Common;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public class DynamicOptionsFactory<TOption> : ISettingOptionsFactory<TOption>
    {
        /// <summary>
        /// The field has a singular name but holds the whole dependencyKeys list passed to the
        /// constructor.
        /// </summary>
        private readonly IReadOnlyList<string> dependencyKey;
        private readonly bool usesConnection;
        private readonly IReadOnlyList<string> cacheKeys;
        private readonly bool usesOAuth;

        public DynamicOptionsFactory(IReadOnlyList<string> dependencyKeys, bool usesConnection, IReadOnlyList<string> cacheKeys, bool usesOAuth)
        {
            dependencyKey = dependencyKeys;
            this.usesConnection = usesConnection;
            this.cacheKeys = cacheKeys;
            this.usesOAuth = usesOAuth;
        }

        public ISettingOptions<TOption> Create(string key)
        {
            return new DynamicOptions<TOption>(key, dependencyKey, usesConnection, cacheKeys, usesOAuth);
        }
    }
}
