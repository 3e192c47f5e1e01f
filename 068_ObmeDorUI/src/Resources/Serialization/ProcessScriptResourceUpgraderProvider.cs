/*
 * Provides the ordered chain of ResourceUpgrade steps applied to stored process script resources,
 * oldest format first. Many steps are wrapped in JObjectUpgraderAdapter, which lets them sit in
 * the same list as steps that are ResourceUpgrade instances directly. A few steps receive
 * collaborators, such as a Clock or a CompressedJsonObjectSerializer. The two generic string
 * upgraders are given their exact source and target versions instead of fixing them in their type.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources.Serialization.Upgraders.ProcessScriptResource.V2017P2R01;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R19;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R20;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R21;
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
using Pelvazo.Time;
using ObmeDor.UI.Resources.TypeInfo;
using GarmeFen.Core.Localization;

namespace ObmeDor.UI.Resources.Serialization
{
  /// <summary>
  /// Holds no state. Its single static property builds the upgrade list on demand.
  /// </summary>
  internal class ProcessScriptResourceUpgraderProvider
  {
    /// <summary>
    /// Every read constructs a new List and new upgrader objects, including a new Clock and a new
    /// CompressedJsonObjectSerializer. Callers therefore get independent instances, and changes to
    /// one returned list don't reach later reads.
    /// </summary>
    public static IEnumerable<ResourceUpgrade> Upgraders
    {
      get
      {
        // Order is significant. Entries follow the version in each type's name from V2015P0R18 to
        // V2016P1R03, and the two unversioned loader override upgraders sit between the R07 and
        // R14 steps. The last three show the chaining rule with explicit numbers: compressed JSON
        // strings go from V2016P1R01 to V2016P1R02, localizable strings go from V2016P1R02 to
        // V2016P1R03, and the final step starts at V2016P1R03. In that stretch, each step begins
        // where the previous one ends. A new upgrade belongs at the position matching its source
        // version.
        return new List<ResourceUpgrade>
        {
          new FromV2015P0R18ChangeProcessScriptExecutionPhaseEnumUpgrader(),
          new JObjectUpgraderAdapter(new FromV2015P0R19ScheduledProcessOptionsSelectionUpgrader()),
          new JObjectUpgraderAdapter(new FromV2015P0R20ProcessScriptPipelineDependenciesUpgrader()),
          new FromV2015P0R21ProcessScriptResourcePropertiesUpgrader(),
          new JObjectUpgraderAdapter(new FromV2015P0R22IndexCreatingScriptLoggingUpgrader()),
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
          new CompressedJsonStringUpgrader(ProcessScriptResourceVersion.V2016P1R01, ProcessScriptResourceVersion.V2016P1R02),
          new LocalizableStringDefaultCultureAndDifferentiatorUpgrader(ProcessScriptResourceVersion.V2016P1R02, ProcessScriptResourceVersion.V2016P1R03),
          new FromV2016P1R03ReferencesUpgrader(new CompressedJsonObjectSerializer())
        };
      }
    }
  }
}
