/*
 * Holds one fixed list of option values and passes that same list to a new StaticOptions on each
 * Create call. The key is ignored.
 */
using System.Collections.Generic;
using Pelvazo.DataSource.Api.Common;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public class StaticOptionsFactory<TOption> : ISettingOptionsFactory<TOption>
    {
        private readonly IReadOnlyList<OptionValue<TOption>> options;

        public StaticOptionsFactory(IReadOnlyList<OptionValue<TOption>> optionsValues)
        {
            options = optionsValues;
        }

        public ISettingOptions<TOption> Create(string key)
        {
            return new StaticOptions<TOption>(options);
        }
    }
}
