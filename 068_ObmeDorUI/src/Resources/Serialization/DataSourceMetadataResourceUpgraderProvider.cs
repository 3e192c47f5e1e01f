/*
 * Gathers every upgrade step for a data source metadata resource into one sequence of
 * ResourceUpgrade objects, reached through a single static property. Most steps are JObject-level
 * upgraders wrapped in JObjectUpgraderAdapter. Later ones are wrapped in
 * CompressedJObjectUpgraderAdapter, and a few are already ResourceUpgrade instances that go in as
 * they are. Two entries get a collaborator when they are built: one gets a Clock and the other a
 * JsonObjectSerializer. The version constants passed to CompressedJsonStringUpgrader and
 * LocalizableStringDefaultCultureAndDifferentiatorUpgrader come from
 * DataSourceMetadataResourceVersion through the static using. The same constant names in another
 * provider can therefore resolve to a different type's members.
 */
using System.Collections.Generic;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceMetadataResource.V2016P1R02;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceMetadataResource.V2016P1R04;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceMetadataResource.V2017P1R01;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceMetadataResource.V2017P1R02;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceMetadataResource.V2017P1R03;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceMetadataResource.V2017P1R04;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceMetadataResource.V2017P1R05;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2014P0R80;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R1;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R12;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R15;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R20;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R22;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R4;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R5;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R6;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R7;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R01;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R03;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R05;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R08;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R13;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R15;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R20;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R22;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R24;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R25;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R26;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R28;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R31;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R33P1;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R37;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R37P2;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R42;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R51;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R64;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R65;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R66;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P1R07;
using Pelvazo.Time;
using static ObmeDor.UI.Resources.TypeInfo.DataSourceMetadataResourceVersion;

namespace ObmeDor.UI.Resources.Serialization
{
    /// <summary>
    /// Has no instance members and no state; its only member is the static Upgraders property, so
    /// callers read the list without creating an instance. One entry,
    /// From2016P0R25MicrosoftModelServerResourceUpgrader, also appears in the model server resource
    /// provider's list, so both resource kinds share that step. The type is internal, so only its
    /// own assembly can reach the list. To add a step, append an entry in the right position: the
    /// list keeps exactly the order written here, and that sequence is all a consumer receives.
    /// Pick the wrapper that matches the entries around it.
    /// </summary>
    internal class DataSourceMetadataResourceUpgraderProvider
    {
        /// <summary>
        /// Because the property is expression-bodied around a new List, each read builds a fresh
        /// list and fresh upgrader objects, including a new Clock and JsonObjectSerializer.
        /// Upgrader state is therefore never shared between reads, and changes to one returned list
        /// don't reach later reads. The V2015P0R3 upgrader is named through a partial namespace
        /// path because that namespace isn't among the using directives.
        /// CompressedJsonStringUpgrader(V2016P1R02, V2016P1R03) is the dividing point: every
        /// adapter entry before it uses JObjectUpgraderAdapter, and every adapter entry after it
        /// uses CompressedJObjectUpgraderAdapter. The other version-pair step takes V2016P1R04 and
        /// V2016P1R05.
        /// </summary>
        public static IEnumerable<ResourceUpgrade> Upgraders => new List<ResourceUpgrade>
        {
            new JObjectUpgraderAdapter(new FromV2014P0R80P1SourceSchemaAssemblyQualifiedNameUpgrader()),
            new JObjectUpgraderAdapter(new FromV2015P0R1MoveFirstStepMappingSettingsToLoaderUpgrader()),
            new JObjectUpgraderAdapter(new Upgraders.V2015P0R3.FromV2015P0R3MoveFirstStepMappingSettingsToLoaderUpgrader()),
            new JObjectUpgraderAdapter(new FromV2015P0R4InitialStepTypeUpgrader()),
            new JObjectUpgraderAdapter(new FromV2015P0R5P5EmptyDataSourceTableSettingsAssemblyQualifiedNameUpgrader()),
            new JObjectUpgraderAdapter(new FromV2015P0R5P5EmptyDataSourceSettingsAssemblyQualifiedNameUpgrader()),
            new JObjectUpgraderAdapter(new FromV2015P0R5P5SourceLookupAssemblyQualifiedNameUpgrader()),
            new JObjectUpgraderAdapter(new FromV2015P0R6LookupsAndCalculationsUpgrader()),
            new JObjectUpgraderAdapter(new FromV2015P0R7CreatingOutputColumnSettingsUpgrader()),
            new JObjectUpgraderAdapter(new FromV2015P0R12LookupDataTypeUpgrader()),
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
            new JObjectUpgraderAdapter(new FromV2016P0R19SourceLookupUpgrader()),
            new JObjectUpgraderAdapter(new FromV2016P0R22ProcessOptionsUpgrader()),
            new FromV2016P0R23DataSourceCodeResourcePropertiesUpgrader(),
            new FromV2016P0R24LogCubeNeedsRepublishingUpgrader(new Clock()),
            new From2016P0R25MicrosoftModelServerResourceUpgrader(),
            new JObjectUpgraderAdapter(new FromV2016P0R27LastSourceSchemaTriggerSummaryUpgrader()), 
            new JObjectUpgraderAdapter(new FromV2016P0R30SDataSourceSettingsDictionaryUpgrader()),
            new JObjectUpgraderAdapter(new FromV2016P0R33CrmDataSourceMetadataEmptySchemaUpgrader()),
            new JObjectUpgraderAdapter(new FromV2016P0R33CsvDataSourceMetadataEmptySchemaUpgrader()),
            new JObjectUpgraderAdapter(new FromV2016P0R36FromDataSourceTableLoaderUpgrader()),
            new JObjectUpgraderAdapter(new FromV2016P0R37P1SqlSetupCommandsUpgrader()),
            new FromV2016P0R41ModelResourceUpgrader(),
            new JObjectUpgraderAdapter(new FromV2016P0R50SqlSetupCommandsUpgrader()),
            new JObjectUpgraderAdapter(new FromV2016P0R63SourceDataTypeUpgrader()),
            new JObjectUpgraderAdapter(new FromV2016P0R64PrimitiveSourceTypeUpgrader()),
            new JObjectUpgraderAdapter(new FromV2016P0R65CrmSourceSchemaDataTypeUpgrader()),
            new FromV2016P1R01AxMetadataAxVersionUpgrader(new JsonObjectSerializer()),
            new JObjectUpgraderAdapter(new FromV2016P1R01CrmMetadataNamespaceUpgrader()),
            new JObjectUpgraderAdapter(new FromV2016P1R01CrmMetadataAssemblyQualifiedNameUpgrader()),
            new CompressedJsonStringUpgrader(V2016P1R02, V2016P1R03),
            new CompressedJObjectUpgraderAdapter(new FromV2016P1R03SageAssemblyMovedUpgrader()),
            new LocalizableStringDefaultCultureAndDifferentiatorUpgrader(V2016P1R04, V2016P1R05),
            new CompressedJObjectUpgraderAdapter(new FromV2016P1R05ClearSageMetadataUpgrader()),
            new CompressedJObjectUpgraderAdapter(new FromV2017P1R01ClearSage300MetadataUpgrader()),
            new CompressedJObjectUpgraderAdapter(new FromV2017P1R02ClearCrmMetadataUpgrader()),
            new CompressedJObjectUpgraderAdapter(new FromV2017P1R03ClearNavMetadataUpgrader()),
            new CompressedJObjectUpgraderAdapter(new FromV2017P1R04ClearAxMetadataUpgrader()),
        };
    }
}
