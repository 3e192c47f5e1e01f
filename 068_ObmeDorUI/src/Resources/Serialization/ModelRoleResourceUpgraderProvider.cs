/*
 * Builds the ordered chain of upgrade steps for model role resources. Some steps are used directly
 * as ResourceUpgrade, and others are wrapped in adapters. Adapted steps before the
 * CompressedJsonStringUpgrader use JObjectUpgraderAdapter, while those after it use compressed
 * adapters or a CompressedJsonObjectSerializer, so a step's wrapper depends on its place in the
 * list. The two steps given explicit version pairs run from V2016P1R01 to V2016P1R02 and from
 * V2016P1R02 to V2016P1R03, and the entry after them is named for V2016P1R03, so that stretch of
 * the chain is contiguous. Collaborators such as a Clock and a password generator are built along
 * with the list.
 */
using System.Collections.Generic;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R15;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R20;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R22;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R01;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R03;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R05;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R08;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R13;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R15;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R19;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R20;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R22;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R24;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R25;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R26;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R27;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R28;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R31;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R33P1;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R34;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R35;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R36;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R37;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R37P2;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R42;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R51;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R64;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R65;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R66;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P1R07;
using ObmeDor.UI.Resources.Serialization.Upgraders.ModelRoleResource.V2017P1R01;
using ObmeDor.UI.Resources.Serialization.Upgraders.ModelRoleResource.V2017P1R02;
using ObmeDor.UI.Resources.Serialization.Upgraders.ModelRoleResource.V2017P2R01;
using ObmeDor.UI.Resources.Serialization.Upgraders.ModelRoleResource.V2017P2R02;
using ObmeDor.UI.Resources.Serialization.Upgraders.ModelRoleResource.V2017P3;
using ObmeDor.UI.Resources.Serialization.Upgraders.ModelRoleResource.V2017P4;
using ObmeDor.UI.Resources.Serialization.Upgraders.ModelRoleResource.V2020P1;
using ObmeDor.UI.Resources.Serialization.Upgraders.ModelRoleResource.V2026P3;
using ObmeDor.UI.Resources.TypeInfo;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Localization;
using Pelvazo.Cryptography;
using Pelvazo.Cryptography.Bouncy;
using Pelvazo.Serialization;
using Pelvazo.Time;

namespace ObmeDor.UI.Resources.Serialization
{
    /// <summary>
    /// Holds no fields and exposes only the static Upgraders property, so it is used without
    /// creating an instance. A new step goes at the position matching its version. If that position
    /// is after the compressed JSON step, it takes one of the compressed adapters like its
    /// neighbours, and if it is before, it takes JObjectUpgraderAdapter or none.
    /// </summary>
    class ModelRoleResourceUpgraderProvider
    {
        /// <summary>
        /// The expression body runs on every read, so each access builds a new list with new
        /// upgrader objects, a new Clock, a new PasswordGenerator and a new
        /// EncryptedPasswordGenerator. EncryptionSettingsProvider.KeyProvider is read again each
        /// time. Enumerating one returned list twice reuses the same objects. Most entries carry no
        /// version numbers here, so list position is the only ordering this code gives. For
        /// example, swapping the two explicitly versioned steps would place the
        /// V2016P1R02-to-V2016P1R03 step ahead of the one that produces V2016P1R02.
        /// </summary>
        public static IEnumerable<ResourceUpgrade> Upgraders => new List<ResourceUpgrade>
                                                                {
                                                                    new FromV2015P0R15AddModelModulesUpgrader(),
                                                                    new JObjectUpgraderAdapter(new FromV2015P0R19ScheduledProcessOptionsSelectionUpgrader()),
                                                                    new FromV2015P0R21ProcessScriptResourcePropertiesUpgrader(),
                                                                    new JObjectUpgraderAdapter(new FromV2015P0R22FromDataSourceTableLoaderSourceSchemaUpgrader()),
                                                                    new JObjectUpgraderAdapter(new FromV2016P0R02DataSupplierColumnsUpgrader()),
                                                                    new JObjectUpgraderAdapter(new FromV2016P0R4SourceTableSchemaUpgrader()),
                                                                    new JObjectUpgraderAdapter(new FromV2016P0R07PelvazoCreatedTimeColumnsUpgrader()),
                                                                    new JObjectUpgraderAdapter(new FromDateSettingsLoaderOverrideSettingsUpgrader()),
                                                                    new JObjectUpgraderAdapter(new FromDataSourceLoaderOverrideSettingsUpgrader()),
                                                                    new JObjectUpgraderAdapter(new FromV2016P0R14FromDataSourceSchemaUpgrader()),
                                                                    new FromV2016P0R18PipelineResourcePropertiesUpgrader(),
                                                                    new JObjectUpgraderAdapter(new FromV2016P0R19SourceLookupUpgrader()),
                                                                    new JObjectUpgraderAdapter(new FromV2016P0R22ProcessOptionsUpgrader()),
                                                                    new FromV2016P0R23DataSourceCodeResourcePropertiesUpgrader(),
                                                                    new FromV2016P0R24LogCubeNeedsRepublishingUpgrader(new Clock()),
                                                                    new From2016P0R25MicrosoftModelServerResourceUpgrader(),
                                                                    new FromV2016P0R26PipelineResourcePropertiesUpgrader(),
                                                                    new JObjectUpgraderAdapter(new FromV2016P0R27LastSourceSchemaTriggerSummaryUpgrader()),
                                                                    new JObjectUpgraderAdapter(new FromV2016P0R30SDataSourceSettingsDictionaryUpgrader()),
                                                                    new JObjectUpgraderAdapter(new FromV2016P0R33CrmDataSourceMetadataEmptySchemaUpgrader()),
                                                                    new JObjectUpgraderAdapter(new FromV2016P0R33CsvDataSourceMetadataEmptySchemaUpgrader()),
                                                                    new JObjectUpgraderAdapter(new FromV2016P0R33P1DataSupplierPipelineKeyColumnsUpgrader()),
                                                                    new FromV2016P0R34PipelineResourcePropertiesUpgrader(),
                                                                    new FromV2016P0R35FromPipelinePipelineResourcePropertiesUpgrader(),
                                                                    new FromV2016P0R36PipelineResourcePropertiesUpgrader(),
                                                                    new JObjectUpgraderAdapter(new FromV2016P0R36FromDataSourceTableLoaderUpgrader()),
                                                                    new JObjectUpgraderAdapter(new FromV2016P0R37P1SqlSetupCommandsUpgrader()),
                                                                    new FromV2016P0R41ModelResourceUpgrader(),
                                                                    new JObjectUpgraderAdapter(new FromV2016P0R50SqlSetupCommandsUpgrader()),
                                                                    new JObjectUpgraderAdapter(new FromV2016P0R63SourceDataTypeUpgrader()),
                                                                    new JObjectUpgraderAdapter(new FromV2016P0R64PrimitiveSourceTypeUpgrader()),
                                                                    new JObjectUpgraderAdapter(new FromV2016P0R65CrmSourceSchemaDataTypeUpgrader()),
                                                                    new CompressedJsonStringUpgrader(ModelRoleResourceVersion.V2016P1R01,
                                                                                                     ModelRoleResourceVersion.V2016P1R02),
                                                                    new LocalizableStringDefaultCultureAndDifferentiatorUpgrader(ModelRoleResourceVersion.V2016P1R02,
                                                                                                                                 ModelRoleResourceVersion.V2016P1R03),
                                                                    new CompressedJObjectUpgraderAdapter(new FromV2016P1R03EnabledOption()),
                                                                    new CompressedResourcePropertiesUpgraderAdapter(new FromV2017P1R01IsEnabledResourceProperties()),
                                                                    new FromV2017P1R02ReferencesUpgrader(new CompressedJsonObjectSerializer()),
                                                                    new CompressedJObjectUpgraderAdapter(new FromV2017P2R01NameAndDescriptionsUpgrader()),
                                                                    new CompressedJObjectUpgraderAdapter(
                                                                        new FromV2017P2R02WarehouseOptionsUpgrader(new EncryptedPasswordGenerator(EncryptionSettingsProvider.KeyProvider, new PasswordGenerator()))),
                                                                    new CompressedJObjectUpgraderAdapter(new FromV2017P3SqlUserNameUpgrader()),
                                                                    new CompressedJObjectUpgraderAdapter(new FromV2017P4AddCreateAdUsersUpgrader()),
                                                                    new CompressedJObjectUpgraderAdapter(new FromV2020P1TableFilterExpressionsUpgrader())
                                                                };
    }
}
