/*
 * Builds the setting metadata that lets a user choose companies: a multi-select list stored under
 * the connector's key and a single primary company under a fixed key. Both go through the shared
 * definition helper, so they differ only in key, label and system parameter. Each attaches a
 * system parameter only when HasCompanySourceParameters is set, and otherwise passes null. Each
 * call creates a new CompanyOptionsFactory<string> for the setting's options.
 */
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Metadata.Model;
using Pelvazo.DataSource.Api.Metadata.Model.DataTypes;
using Pelvazo.DataSource.Api.Metadata.Serialization;

namespace Pelvazo.DataSource.Api.Metadata 
{
    public class CompanySettingsGenerator : ICompanySettingsGenerator
    {
        /// <summary>
        /// The setting reuses the connector's own setting key, so its value is stored under that
        /// key. When company source parameters are enabled, the matching system parameter is a
        /// list, with no description. All options start selected.
        /// </summary>
        public OptionedStringListDataSourceSettingMetadata SelectedCompaniesSettingMetadata(MCompanyOptions companyOptions)
        {
            // The system parameter is built from SettingKey alone, so the setting and its
            // parameter are bound to the same key; changing one without the other would separate
            // the stored value from the parameter.
            return new OptionedStringListDataSourceSettingMetadata(
                CreateCompanySettingCommonDataSourceSettingDefinition(companyOptions.SettingKey,
                    GeneratedLabelKeys.SelectedCompaniesLabel,
                    systemParameterSetting: companyOptions.HasCompanySourceParameters
                        ? new SystemParameterSetting(
                            companyOptions.SettingKey,
                            StringDataType.Default,
                            IsList: true,
                            Description: string.Empty,
                            companyOptions.SettingKey
                        )
                        : null
                ),
                new CompanyOptionsFactory<string>(),
                false,
                true,
                false,
                GeneratedLabelKeys.SelectedCompaniesLabel,
                new OptionedListSettingInitializeStrategy(
                    OptionedListSettingInitialSelection.All,
                    false
                )
            );
        }


        /// <summary>
        /// Uses a fixed generated key rather than the connector's key. Its system parameter holds
        /// a single value, and the first option starts selected.
        /// </summary>
        public IDataSourceSettingMetadata PrimaryCompanySettingMetadata(MCompanyOptions companyOptions)
        {
            // This setting is returned as the general IDataSourceSettingMetadata interface, unlike
            // the list setting, which keeps its concrete type.
            return new OptionedStringDataSourceSettingMetadata(
                CreateCompanySettingCommonDataSourceSettingDefinition(
                    GeneratedSettingKeys.PrimaryCompanySettingKey,
                    GeneratedLabelKeys.PrimaryCompanyLabel,
                    systemParameterSetting: companyOptions.HasCompanySourceParameters
                        ? new SystemParameterSetting(
                            GeneratedSettingKeys.PrimaryCompanySettingKey,
                            StringDataType.Default,
                            IsList: false,
                            Description: string.Empty,
                            GeneratedSettingKeys.PrimaryCompanySettingKey
                        )
                        : null
                ),
                new CompanyOptionsFactory<string>(),
                string.Empty,
                string.Empty,
                false,
                false,
                new OptionedSettingInitializeStrategy(
                    OptionedSettingInitialSelection.First,
                    false
                )
            );
        }

        /// <summary>
        /// Every company setting gets the same fixed definition: both numeric arguments zero, every
        /// boolean false, no disabled-on condition (Maybe.None) and an empty trailing string. Only
        /// the key, label and system parameter vary, so a change here affects both company settings
        /// at once.
        /// </summary>
        private static CommonDataSourceSettingDefinition CreateCompanySettingCommonDataSourceSettingDefinition(string key,
            string label, SystemParameterSetting? systemParameterSetting)
        {
            return new CommonDataSourceSettingDefinition(
                key, 0, 0, label, false, false, false, systemParameterSetting, Maybe.None<DisabledOn.IDisabledOnCondition>(), false, false, string.Empty
            );
        }

    }
}
