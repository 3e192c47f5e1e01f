/*
 * Base view model shared by every setting kind: it wraps one metadata object and exposes its key,
 * OAuth flag and disabled condition, and leaves Type to each subclass.
 */
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Metadata.Model;

namespace ObmeDor.UI.Models.DataSource
{
    [UsedInTypeScript]
    public abstract class DataSourceSettingMetadataViewModel : IDataSourceSettingMetadataViewModel
    {
        private readonly IDataSourceSettingMetadata _dataSourceSetting;

        protected DataSourceSettingMetadataViewModel(
            IDataSourceSettingMetadata dataSourceSetting, 
            IDisabledOnConditionConverter disabledOnConditionConverter)
        {
            _dataSourceSetting = dataSourceSetting;
            DisabledOnConditionConverter = disabledOnConditionConverter;
        }

        public string Key => _dataSourceSetting.Key;
        /// <summary>
        /// The condition is converted through the injected converter on every read rather than
        /// once, so each access returns a freshly converted value.
        /// </summary>
        public Maybe<DisabledOnExpressionViewModel> DisabledCondition =>
            _dataSourceSetting.DisabledCondition.Select(c => DisabledOnConditionConverter.Convert(c));
        public bool AffectsOAuth => _dataSourceSetting.AffectsOAuth;
        public abstract DataSourceSettingType Type { get; }
        private IDisabledOnConditionConverter DisabledOnConditionConverter { get;  }
    }
}
