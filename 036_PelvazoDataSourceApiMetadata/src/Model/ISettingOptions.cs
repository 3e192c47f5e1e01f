/*
 * Three ways a setting's options can be supplied: by company, fetched dynamically, or fixed in
 * advance. Each implements ISettingOptions and routes a visitor to its own overload.
 */
using System.Collections.Generic;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    /// <summary>
    /// Carries no data; it differs from the CompanyOptions record in this namespace by its type
    /// parameter, which the language treats as a separate type.
    /// </summary>
    public class CompanyOptions<TOption> : ISettingOptions<TOption>
    {
        public T Accept<T>(ISettingOptionsVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }

    public class DynamicOptions<TOption> : ISettingOptions<TOption>, IDynamicOptions
    {
        /// <summary>
        /// Stores the key, dependency keys, cache keys and the connection and OAuth flags
        /// unchanged; nothing is fetched here.
        /// </summary>
        public DynamicOptions(string key, IReadOnlyList<string> dependencyKeys, bool usesConnection, IReadOnlyList<string> cacheKeys, bool usesOAuth)
        {
            Key = key;
            DependencyKeys = dependencyKeys;
            CacheKeys = cacheKeys;
            UsesConnection = usesConnection;
            UsesOAuth = usesOAuth;
        }

        public string Key { get; }
        public IReadOnlyList<string> DependencyKeys { get; }
        public IReadOnlyList<string> CacheKeys { get; }
        public bool UsesConnection { get; }
        public bool UsesOAuth { get; }
        
        public T Accept<T>(ISettingOptionsVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }

    /// <summary>
    /// Holds a fixed list of option values given at construction.
    /// </summary>
    public class StaticOptions<TOption> : ISettingOptions<TOption>
    {
        public StaticOptions(IReadOnlyList<OptionValue<TOption>> optionsValues)
        {
            OptionsValues = optionsValues;
        }

        public IReadOnlyList<OptionValue<TOption>> OptionsValues { get; }

        public T Accept<T>(ISettingOptionsVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
