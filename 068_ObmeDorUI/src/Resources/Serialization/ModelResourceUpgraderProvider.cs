/*
 * Builds the ordered list of upgrade steps for serialized model resources. Steps that work on a
 * JSON object are wrapped in an adapter so they fit the common ResourceUpgrade type. Earlier steps
 * use JObjectUpgraderAdapter, and the steps after the compressed-string step use
 * CompressedJObjectUpgraderAdapter. Other steps are already ResourceUpgrade instances and go in
 * directly. The order of the entries follows the version encoded in each step's namespace, oldest
 * first.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.Serialization.Upgraders;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Time;

namespace ObmeDor.UI.Resources.Serialization
{
    /// <summary>
    /// Holds no state of its own. Each read of Upgraders builds every step and its dependencies
    /// from scratch, so nothing is shared between callers.
    /// </summary>
    internal static class ModelResourceUpgraderProvider
    {
        /// <summary>
        /// Typed as IEnumerable, so callers can only enumerate the steps, although the object
        /// returned is a List. The sequence runs in ascending version order, and a caller can
        /// enumerate it more than once with the same order each time.
        /// </summary>
        public static IEnumerable<ResourceUpgrade> Upgraders
        {
            // Creates a new list on every access. That means new upgrader instances, a new Clock
            // and a new GuidGenerator each time. A step that keeps fields between calls therefore
            // starts fresh on each read of the property, and calling code that caches the result
            // will keep the first set of instances.
            get
            {
                return new List<ResourceUpgrade>
                {
                    new JObjectUpgraderAdapter(new Upgraders.V2014P0R80.FromV2014P0R80P1SourceSchemaAssemblyQualifiedNameUpgrader()),
                    new JObjectUpgraderAdapter(new Upgraders.V2015P0R1.FromV2015P0R1MoveFirstStepMappingSettingsToLoaderUpgrader()),
                    new JObjectUpgraderAdapter(new Upgraders.V2015P0R3.FromV2015P0R3MoveFirstStepMappingSettingsToLoaderUpgrader()),
                    new JObjectUpgraderAdapter(new Upgraders.V2015P0R4.FromV2015P0R4InitialStepTypeUpgrader()),
                    new JObjectUpgraderAdapter(new Upgraders.V2015P0R5.FromV2015P0R5P5EmptyDataSourceTableSettingsAssemblyQualifiedNameUpgrader()),
                    new JObjectUpgraderAdapter(new Upgraders.V2015P0R5.FromV2015P0R5P5EmptyDataSourceSettingsAssemblyQualifiedNameUpgrader()),
                    new JObjectUpgraderAdapter(new Upgraders.V2015P0R5.FromV2015P0R5P5SourceLookupAssemblyQualifiedNameUpgrader()),
                    new JObjectUpgraderAdapter(new Upgraders.V2015P0R6.FromV2015P0R6LookupsAndCalculationsUpgrader()),
                    new JObjectUpgraderAdapter(new Upgraders.V2015P0R7.FromV2015P0R7CreatingOutputColumnSettingsUpgrader()),
                    new Upgraders.V2015P0R11.FromV2015P0R11PipelineResourcePropertiesUpgrader(),
                    new JObjectUpgraderAdapter(new Upgraders.V2015P0R12.FromV2015P0R12LookupDataTypeUpgrader()),
                    new Upgraders.V2015P0R13.FromV2015P0R13AddModelRoleUpgrader(),
                    new Upgraders.V2015P0R15.FromV2015P0R15AddModelModulesUpgrader(),
                    new Upgraders.V2015P0R18.FromV2015P0R17AddProcessScriptResourcesUpgrader(),
                    new JObjectUpgraderAdapter(new Upgraders.V2015P0R20.FromV2015P0R19ScheduledProcessOptionsSelectionUpgrader()),
                    new Upgraders.V2015P0R22.FromV2015P0R21ProcessScriptResourcePropertiesUpgrader(),
                    new JObjectUpgraderAdapter(new Upgraders.V2016P0R01.FromV2015P0R22FromDataSourceTableLoaderSourceSchemaUpgrader()),
                    new JObjectUpgraderAdapter(new Upgraders.V2016P0R03.FromV2016P0R02DataSupplierColumnsUpgrader()),
                    new JObjectUpgraderAdapter(new Upgraders.V2016P0R05.FromV2016P0R4SourceTableSchemaUpgrader()),
                    new JObjectUpgraderAdapter(new Upgraders.V2016P0R08.FromV2016P0R07PelvazoCreatedTimeColumnsUpgrader()),
                    new JObjectUpgraderAdapter(new Upgraders.V2016P0R13.FromDateSettingsLoaderOverrideSettingsUpgrader()),
                    new JObjectUpgraderAdapter(new Upgraders.V2016P0R13.FromDataSourceLoaderOverrideSettingsUpgrader()),
                    new JObjectUpgraderAdapter(new Upgraders.V2016P0R15.FromV2016P0R14FromDataSourceSchemaUpgrader()),
                    new Upgraders.V2016P0R19.FromV2016P0R18PipelineResourcePropertiesUpgrader(),
                    new JObjectUpgraderAdapter(new Upgraders.V2016P0R20.FromV2016P0R19SourceLookupUpgrader()),
                    new JObjectUpgraderAdapter(new Upgraders.V2016P0R22.FromV2016P0R22ProcessOptionsUpgrader()),
                    new Upgraders.V2016P0R24.FromV2016P0R23DataSourceCodeResourcePropertiesUpgrader(),
                    new Upgraders.V2016P0R25.FromV2016P0R24LogCubeNeedsRepublishingUpgrader(new Clock()),
                    new Upgraders.V2016P0R26.From2016P0R25MicrosoftModelServerResourceUpgrader(),
                    new Upgraders.V2016P0R27.FromV2016P0R26PipelineResourcePropertiesUpgrader(),
                    new JObjectUpgraderAdapter(new Upgraders.V2016P0R28.FromV2016P0R27LastSourceSchemaTriggerSummaryUpgrader()),
                    new JObjectUpgraderAdapter(new Upgraders.V2016P0R31.FromV2016P0R30SDataSourceSettingsDictionaryUpgrader()),
                    new JObjectUpgraderAdapter(new Upgraders.V2016P0R33P1.FromV2016P0R33CrmDataSourceMetadataEmptySchemaUpgrader()),
                    new JObjectUpgraderAdapter(new Upgraders.V2016P0R33P1.FromV2016P0R33CsvDataSourceMetadataEmptySchemaUpgrader()),
                    new JObjectUpgraderAdapter(new Upgraders.V2016P0R34.FromV2016P0R33P1DataSupplierPipelineKeyColumnsUpgrader()),
                    new Upgraders.V2016P0R35.FromV2016P0R34PipelineResourcePropertiesUpgrader(),
                    new Upgraders.V2016P0R36.FromV2016P0R35FromPipelinePipelineResourcePropertiesUpgrader(),
                    new Upgraders.V2016P0R37.FromV2016P0R36PipelineResourcePropertiesUpgrader(),
                    new JObjectUpgraderAdapter(new Upgraders.V2016P0R37.FromV2016P0R36FromDataSourceTableLoaderUpgrader()),
                    new JObjectUpgraderAdapter(new Upgraders.V2016P0R37P2.FromV2016P0R37P1SqlSetupCommandsUpgrader()),
                    new Upgraders.V2016P0R42.FromV2016P0R41ModelResourceUpgrader(),
                    new JObjectUpgraderAdapter(new Upgraders.V2016P0R51.FromV2016P0R50SqlSetupCommandsUpgrader()),
                    new JObjectUpgraderAdapter(new Upgraders.V2016P0R64.FromV2016P0R63SourceDataTypeUpgrader()),
                    new JObjectUpgraderAdapter(new Upgraders.V2016P0R65.FromV2016P0R64PrimitiveSourceTypeUpgrader()),
                    new JObjectUpgraderAdapter(new Upgraders.V2016P0R66.FromV2016P0R65CrmSourceSchemaDataTypeUpgrader()),
                    new JObjectUpgraderAdapter(new Upgraders.V2016P0R73.FromV2016P0R72ModelProfileSettingsUpgrader()),
                    new Upgraders.V2016P1R01.FromV2016P0R74ModelResourcePropertiesUpgrader(),
                    new Upgraders.V2016P1R07.CompressedJsonStringUpgrader(ModelResourceVersion.V2016P1R01, ModelResourceVersion.V2016P1R02),
                    new GarmeFen.Core.Localization.LocalizableStringDefaultCultureAndDifferentiatorUpgrader(ModelResourceVersion.V2016P1R02, ModelResourceVersion.V2016P1R03),
                    new CompressedJObjectUpgraderAdapter(new Upgraders.ModelResource.V2017P1R01.FromV2016P1R03ModelNameAndDescriptionUpgrader(new StringToLocalizableStringUpgrader(new GuidGenerator()))),
                    new CompressedJObjectUpgraderAdapter(new Upgraders.ModelResource.V2017P1R02.DefaultCultureNameUpgrader()),
                    new CompressedJObjectUpgraderAdapter(new Upgraders.ModelResource.V2017P2.FromV2017P1R02LastKnownCollationUpgrader()),
                    new CompressedJObjectUpgraderAdapter(new Upgraders.ModelResource.V2017P3.FromV2017P2ProcessConfigurationTimeZone(NodaTime.DateTimeZoneProviders.Tzdb)),
                    new CompressedJObjectUpgraderAdapter(new Upgraders.ModelResource.V2018P1.FromV2017P3OptimizeForWarehouse()),
                    new CompressedJObjectUpgraderAdapter(new Upgraders.ModelResource.V2018P2.FromV2018P1ProcessConfigurationParallelSettingsUpgrader()),
                    new CompressedJObjectUpgraderAdapter(new Upgraders.ModelResource.V2018P3.FromV2018P2ProcessConfigurationExpandedMigrationOptionsUpgrader()),
                    new CompressedJObjectUpgraderAdapter(new Upgraders.ModelResource.V2019P1.FromV2018P3AddTableauOptions()),
                    new CompressedJObjectUpgraderAdapter(new Upgraders.ModelResource.V2019P2.FromV2019P1AddTableauReaderCredentials()),
                    new Upgraders.ModelResource.V2019P3.FromV2019P2AddDomainId(),
                    new CompressedJObjectUpgraderAdapter(new Upgraders.ModelResource.V2019P4.FromV2019P3AddODataUserCredentials()),
                    new CompressedJObjectUpgraderAdapter(new Upgraders.ModelResource.V2020P1.FromV2019P4AddForceSequentialProcessingOption()),
                    new BasicResourceUpgrade(ModelResourceVersion.V2020P2, ModelResourceVersion.V2021P1, (element, logger) => { }, (element, logger) => { }),
                    new CompressedJObjectUpgraderAdapter(new Upgraders.ModelResource.V2021P2.UpgradeFromV2021P1DefaultEmptyDataSourceSelectionToAll()),
                    new Upgraders.ModelResource.V2021P3.UpgradeFromV2021P2SageAccountantSolutionMetadata(),
                    new CompressedJObjectUpgraderAdapter(new Upgraders.ModelResource.V2022P1.FromV2021P3AddProcessCompatibilityMode()),
                    new CompressedJObjectUpgraderAdapter(new Upgraders.ModelResource.V2022P2.UpgradeFromV2022P1DefaultSelectedCompaniesSelectionToAll()),
                    new CompressedJObjectUpgraderAdapter(new Upgraders.ModelResource.V2023P1.UpgradeFromV2022P2AddSourceDimensionsVersion()),
                    new CompressedJObjectUpgraderAdapter(new Upgraders.ModelResource.V2024P1.UpgradeFromV2023P1RemoveModelCode()),
                    new Upgraders.ModelResource.V2025P1.UpgradeFromV2024P1AddWarehouseInfoFields(),
                    new CompressedJObjectUpgraderAdapter(new Upgraders.ModelResource.V2025P2.UpgradeFromV2025P1RemoveTableau()),
                    new CompressedJObjectUpgraderAdapter(new Upgraders.ModelResource.V2026P1.UpgradeFromV2025P2AddMeasuresHaveNamePriorityInTabular()),
                    new CompressedJObjectUpgraderAdapter(new Upgraders.ModelResource.V2026P2.UpgradeFromV2026P1AddSemanticLayerType()),
                };
            }
        }
    }
}
