/*
 * Exposes views over one package's setting metadata. These are key lists filtered by the
 * AffectsTables, AffectsConnection and Overridable flags, the system parameter settings, default
 * values for sensitive settings tagged with the stored version, and the stored file definition.
 * Each property re-runs its query over settings on every access, so results are rebuilt each time
 * and a lazy settings sequence is enumerated again.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Metadata;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSource;

namespace ObmeDor.UI.DataSourceMetadata
{
    public class DataSourceSettingsMetadata : IDataSourceSettingsMetadata
    {
        private IEnumerable<IDataSourceSettingMetadata> settings;
        private readonly System.Version version;

        public DataSourceSettingsMetadata(IEnumerable<IDataSourceSettingMetadata> settings, System.Version version)
        {
            this.settings = settings;
            this.version = version;
        }

        public IEnumerable<string> AffectsTablesKeys => settings.Where(s => s.AffectsTables).Select(s => s.Key);

        public IEnumerable<string> AffectsConnectionKeys => settings.Where(s => s.AffectsConnection).Select(s => s.Key);
        public IEnumerable<string> OverridableKeys => settings.Where(s => s.Overridable).Select(s => s.Key);
        public IEnumerable<ISystemParameterSetting> SystemParameterSettings => settings.Select(s => s.SystemParameterSetting).NotNull();

        /// <summary>
        /// Each read builds new default setting objects through
        /// DataSourceSettingDefaultValueProvider.
        /// </summary>
        public IDataSourceSettingCollection DefaultSensitiveValues => new DataSourceSettingCollection(
            settings.Where(s => IsSensitiveSettingMetadataJudge.IsSensitiveSetting(s)).Select(s => DataSourceSettingDefaultValueProvider.GetDefaultValue(s)), version);

        public IStoredFileDefinition StoredFileDefinition => new StoredFileSettingRetriever().GetStoredFileDefinition(settings);
    }
}
