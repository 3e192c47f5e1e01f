/*
 * Builds the ordered chain of upgrade steps that bring a stored data source resource forward to
 * the current format. The getter creates a fresh list of upgrader objects, most of them wrapped in
 * adapters that turn an inner JSON, compressed-JSON or resource-property upgrader into a
 * ResourceUpgrade. It then appends one adapter for each settings-summary definition exposed by
 * DataSourceSettingsSummaryUpgradeProvider. Nothing is cached or shared between calls, except the
 * key provider passed to each string encrypter, which is read from
 * EncryptionSettingsProvider.KeyProvider on every call.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using Pelvazo.Cryptography;
using ObmeDor.UI.Resources.Serialization.Upgraders;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2016P1R01;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P1R01;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P1R02;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P1R03;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P1R04;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P1R05;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P1R06;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P1R07;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P1R08;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P1R09;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P1R10;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P1R11;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P2R01;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P2R02;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P2R03;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P2R04;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P3;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P4;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P5;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2017P6;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2020P1;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2021P1;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2021P2;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2021P3;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2022P1;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2022P2;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2022P3;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2022P4;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2022P5;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2024P1;
using ObmeDor.UI.Resources.Serialization.Upgraders.DataSourceResource.V2026P1;
using ObmeDor.UI.Resources.Serialization.Upgraders.Legacy;
using ObmeDor.UI.Resources.Serialization.Upgraders.System;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2014P0R80;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R1;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R11;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R12;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R15;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R2;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R20;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R22;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R3;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R4;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R5;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R6;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R7;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R9;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R01;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R02;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R03;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R05;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R06;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R07;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R08;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R09;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R10;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R11;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R13;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R14;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R15;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R16;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R17;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R18;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R19;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R20;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R21;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R22;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R24;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R25;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R26;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R27;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R28;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R30;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R31;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R32;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R33P1;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R34;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R35;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R36;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R37;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R37P1;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R37P2;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R37P3;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R39;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R40;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R41;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R42;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R43;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R44;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R45;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R47;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R48;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R49;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R50;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R51;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R52;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R53;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R54;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R55;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R56;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R57;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R58;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R59;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R60;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R61;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R62;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R63;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R64;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R65;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R66;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R67;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R68;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R69;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R70;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R71;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R72;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R74;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P1R01;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P1R02;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P1R03;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P1R04;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P1R05;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P1R06;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P1R07;
using ObmeDor.UI.Resources.TypeInfo;
using Pelvazo.Time;

namespace ObmeDor.UI.Resources.Serialization
{
	/// <summary>
	/// Holds no instance state and is only a container for the static Upgraders property, so every
	/// caller gets its own freshly built upgrader objects.
	/// </summary>
	internal class DataSourceResourceUpgraderProvider
	{
		/// <summary>
		/// Returns every upgrade step as one sequence, in the order written in the source. The
		/// fixed list comes first, then the generic settings-summary adapters, then the Dynamics AX
		/// summary adapters. Enumerable.Concat and Select keep that order. Each read of the
		/// property builds new instances, including new Clock, OAuthTokenResourceXmlParser and
		/// encrypter objects, so a caller that holds the result does not share upgrader state with
		/// another caller. The result is typed as IEnumerable, so callers cannot add to or reorder
		/// the list through it.
		/// </summary>
		public static IEnumerable<ResourceUpgrade> Upgraders
		{
			// All construction happens here rather than in a static field, so the list is rebuilt
			// and its constructors run again on every access. Side effects in any constructor,
			// such as reading EncryptionSettingsProvider.KeyProvider, repeat each time.
			get
			{
				// Entries are listed oldest first by the version in their names. The wrapper tells
				// which form of the resource the inner upgrader works on. Entries before
				// CompressedJsonStringUpgrader use JObjectUpgraderAdapter, or are ResourceUpgrade
				// types used directly. Entries after it use CompressedJObjectUpgraderAdapter or
				// CompressedResourcePropertiesUpgraderAdapter. The two explicitly versioned steps
				// chain end to end: CompressedJsonStringUpgrader goes from V2016P1R06 to
				// V2016P1R07, and LocalizableStringDefaultCultureAndDifferentiatorUpgrader then
				// starts at V2016P1R07 and ends at V2016P1R08. A new entry should go at the
				// position its version belongs and use the same wrapper as its neighbours. Two
				// separate DataSourceSettingsUpgraderStringEncrypter instances are created, each
				// from the same key provider. A few entries are written with their full namespace,
				// which fixes which versioned type of that name is used, whatever the using
				// directives import.
				var resourceUpgraders = new List<ResourceUpgrade>
				{
					new JObjectUpgraderAdapter(new FromV2014P0R80P1SourceSchemaAssemblyQualifiedNameUpgrader()),
					new JObjectUpgraderAdapter(new FromV2015P0R1MoveFirstStepMappingSettingsToLoaderUpgrader()),
					new JObjectUpgraderAdapter(new FromV2015P0R2DataSourceSettingsUpgrader()),
					new JObjectUpgraderAdapter(new FromV2015P0R3MoveFirstStepMappingSettingsToLoaderUpgrader()),
					new JObjectUpgraderAdapter(new FromV2015P0R4InitialStepTypeUpgrader()),
					new JObjectUpgraderAdapter(new FromV2015P0R5P5EmptyDataSourceTableSettingsAssemblyQualifiedNameUpgrader()),
					new JObjectUpgraderAdapter(new FromV2015P0R5P5EmptyDataSourceSettingsAssemblyQualifiedNameUpgrader()),
					new JObjectUpgraderAdapter(new FromV2015P0R5P5SourceLookupAssemblyQualifiedNameUpgrader()),
					new JObjectUpgraderAdapter(new FromV2015P0R6LookupsAndCalculationsUpgrader()),
					new JObjectUpgraderAdapter(new FromV2015P0R7CreatingOutputColumnSettingsUpgrader()),
					new JObjectUpgraderAdapter(new FromV2015P0R9DynamicsAxTriggerSummaryUpgrader()),
					new FromV2015P0R11PipelineResourcePropertiesUpgrader(),
					new JObjectUpgraderAdapter(new FromV2015P0R12LookupDataTypeUpgrader()),
					new FromV2015P0R15AddModelModulesUpgrader(),
					new JObjectUpgraderAdapter(new FromV2015P0R19ScheduledProcessOptionsSelectionUpgrader()),
					new FromV2015P0R21ProcessScriptResourcePropertiesUpgrader(),
					new JObjectUpgraderAdapter(new FromV2015P0R22FromDataSourceTableLoaderSourceSchemaUpgrader()),
					new JObjectUpgraderAdapter(new TypedPropertiesToDictionaryDataSourceSettingsUpgraderAdapter(new AdoDataSourceSettingsUpgrader())),
					new JObjectUpgraderAdapter(new TypedPropertiesToDictionaryDataSourceSettingsUpgraderAdapter(new OdbcDataSourceSettingsUpgrader())),
					new JObjectUpgraderAdapter(new FromV2016P0R02DataSupplierColumnsUpgrader()),
					new JObjectUpgraderAdapter(new FromV2016P0R4SourceTableSchemaUpgrader()),
					new JObjectUpgraderAdapter(new TypedPropertiesToDictionaryDataSourceSettingsUpgraderAdapter(new SQLiteDataSourceSettingsUpgrader())),
					new JObjectUpgraderAdapter(new FromV2016P0R06MultipleDataSourceSettingsUpgrader()),
					new JObjectUpgraderAdapter(new FromV2016P0R07PelvazoCreatedTimeColumnsUpgrader()),
					new JObjectUpgraderAdapter(new TypedPropertiesToDictionaryDataSourceSettingsUpgraderAdapter(new PostgreSqlDataSourceSettingsUpgrader())),
					new JObjectUpgraderAdapter(new TypedPropertiesToDictionaryDataSourceSettingsUpgraderAdapter(new Db2DataSourceSettingsUpgrader())),
					new JObjectUpgraderAdapter(new TypedPropertiesToDictionaryDataSourceSettingsUpgraderAdapter(new MySqlDataSourceSettingsUpgrader())),
					new JObjectUpgraderAdapter(new FromDateSettingsLoaderOverrideSettingsUpgrader()),
					new JObjectUpgraderAdapter(new FromDataSourceLoaderOverrideSettingsUpgrader()),
					new JObjectUpgraderAdapter(new FromV2016P0R13MultipleDataSourceSettingsNotNullUpgrader()),
					new JObjectUpgraderAdapter(new FromV2016P0R14SourceTablesUpgrader()),
					new JObjectUpgraderAdapter(new FromV2016P0R14FromDataSourceSchemaUpgrader()),
					new JObjectUpgraderAdapter(new TypedPropertiesToDictionaryDataSourceSettingsUpgraderAdapter(new DynamicsMarketingDataSourceUpgrader())),
					new JObjectUpgraderAdapter(new TypedPropertiesToDictionaryDataSourceSettingsUpgraderAdapter(new ODataDataSourceUpgrader())),
					new JObjectUpgraderAdapter(new FromV2016P0R15ODataAzureMarketplaceDataSourceUpgrader()),
					new JObjectUpgraderAdapter(new FromV2016P0R16PostgreSqlDataSourceLastConnectionTestUpgrader()),
					new JObjectUpgraderAdapter(new TypedPropertiesToDictionaryDataSourceSettingsUpgraderAdapter(new OracleAdoDataSourceSettingsUpgrader())),
					new FromV2016P0R18PipelineResourcePropertiesUpgrader(),
					new JObjectUpgraderAdapter(new FromV2016P0R19SourceLookupUpgrader()),
					new JObjectUpgraderAdapter(new FromV2016P0R21ProfileSettingsUpgrader()),
					new JObjectUpgraderAdapter(new FromV2016P0R22ProcessOptionsUpgrader()),
					new FromV2016P0R23DataSourceCodeResourcePropertiesUpgrader(),
					new JObjectUpgraderAdapter(new FromV2016P0R23DataSourceCodeJsonUpgrader()),
					new FromV2016P0R24LogCubeNeedsRepublishingUpgrader(new Clock()),
					new From2016P0R25MicrosoftModelServerResourceUpgrader(),
					new FromV2016P0R26PipelineResourcePropertiesUpgrader(),
					new JObjectUpgraderAdapter(new FromV2016P0R27LastSourceSchemaTriggerSummaryUpgrader()),
					new JObjectUpgraderAdapter(new AdoDataSourceSettingsSummaryUpgraderAdapter()),
					new JObjectUpgraderAdapter(new FromV2016P0R30SDataSourceSettingsDictionaryUpgrader()),
					new JObjectUpgraderAdapter(new FromV2016P0R31SDataSourceSourceTablesEmptySchemaUpgrader()),
					new JObjectUpgraderAdapter(new FromV2016P0R33CrmDataSourceMetadataEmptySchemaUpgrader()),
					new JObjectUpgraderAdapter(new FromV2016P0R33CsvDataSourceMetadataEmptySchemaUpgrader()),
					new JObjectUpgraderAdapter(new FromV2016P0R33P1DataSupplierPipelineKeyColumnsUpgrader()),
					new FromV2016P0R34PipelineResourcePropertiesUpgrader(),
					new FromV2016P0R35FromPipelinePipelineResourcePropertiesUpgrader(),
					new FromV2016P0R36PipelineResourcePropertiesUpgrader(),
					new JObjectUpgraderAdapter(new FromV2016P0R36FromDataSourceTableLoaderUpgrader()),
					new JObjectUpgraderAdapter(new FromV2016P0R37DynamicsAx7UseDatabaseUpgrader()),
					new JObjectUpgraderAdapter(new FromV2016P0R37P1SqlSetupCommandsUpgrader()),
					new JObjectUpgraderAdapter(new FromV2016P0R37P2OdbcAdoDateFormatStringUpgrader()),
					new JObjectUpgraderAdapter(new TypedPropertiesToDictionaryDataSourceSettingsUpgraderAdapter(new TogglDataSourceSettingsUpgrader())),
					new JObjectUpgraderAdapter(new TypedPropertiesToDictionaryDataSourceSettingsUpgraderAdapter(new ExcelDataSourceSettingsUpgrader())),
					new JObjectUpgraderAdapter(new FromV2016P0R40LastSourceSchemaTriggerSummaryUpgrader()),
					new FromV2016P0R41ModelResourceUpgrader(),
					new JObjectUpgraderAdapter(new TypedPropertiesToDictionaryDataSourceSettingsUpgraderAdapter(new ZendeskDataSourceSettingsUpgrader())),
					new JObjectUpgraderAdapter(new TypedPropertiesToDictionaryDataSourceSettingsUpgraderAdapter(new VerticaDataSourceSettingsUpgrader())),
					new JObjectUpgraderAdapter(new FromV2016P0R43VerticaPortFromStringToIntUpgrader()),
					new JObjectUpgraderAdapter(new TypedPropertiesToDictionaryDataSourceSettingsUpgraderAdapter(new CsvDataSourceSettingsUpgrader())),
					new JObjectUpgraderAdapter(new TypedPropertiesToDictionaryDataSourceSettingsUpgraderAdapter(new MsSqlDataSourceSettingsUpgrader())),
					new JObjectUpgraderAdapter(new TypedPropertiesToDictionaryDataSourceSettingsUpgraderAdapter(new AzureSqlDataSourceSettingsUpgrader())),
					new JObjectUpgraderAdapter(new TypedPropertiesToDictionaryDataSourceSettingsUpgraderAdapter(new DynamicsCrmDataSourceSettingsUpgrader())),
					new JObjectUpgraderAdapter(new TypedPropertiesToDictionaryDataSourceSettingsUpgraderAdapter(new SalesforceDataSourceSettingsUpgrader())),
					new JObjectUpgraderAdapter(new NullPasswordSettingsUpgrader()),
					new JObjectUpgraderAdapter(new FromV2016P0R50SqlSetupCommandsUpgrader()),
					new JObjectUpgraderAdapter(new LegacyNewDataSourceSettingsUpgraderAdapter(new MsSqlConnectionSetupCommandsSettingsUpgrader())),
					new JObjectUpgraderAdapter(new FromV2016P0R51DataSourceSettingsDictionaryToListUpgrader()),
					new JObjectUpgraderAdapter(new FromV2016P0R52RefreshSettingsSummaryUpgrader()),
					new JObjectUpgraderAdapter(new FromV2016P0R52TestConnectionSummaryUpgrader()),
					new JObjectUpgraderAdapter(new TypedPropertiesToListDataSourceSettingsUpgraderAdapter(new DynamicsAx5DataSourceSettingsUpgrader())),
					new JObjectUpgraderAdapter(new TypedPropertiesToListDataSourceSettingsUpgraderAdapter(new DynamicsAx6DataSourceSettingsUpgrader())),
					new JObjectUpgraderAdapter(new TypedPropertiesToListDataSourceSettingsUpgraderAdapter(new DynamicsAx7DataSourceSettingsUpgrader())),
					new JObjectUpgraderAdapter(new DictionaryToDictionaryDataSourceSettingsUpgraderAdapter(new DynamicsCrmDataSourceSettingsReader())),
					new JObjectUpgraderAdapter(new DictionaryToDictionaryDataSourceSettingsUpgraderAdapter(new CsvDataSourceSettingsReader())),
					new JObjectUpgraderAdapter(new DictionaryToDictionaryDataSourceSettingsUpgraderAdapter(new ExcelDataSourceSettingsReader())),
					new JObjectUpgraderAdapter(new DictionaryToDictionaryDataSourceSettingsUpgraderAdapter(new OdbcDataSourceSettingsReader())),
					new JObjectUpgraderAdapter(new DictionaryToDictionaryDataSourceSettingsUpgraderAdapter(new AdoDataSourceSettingsReader())),
					new JObjectUpgraderAdapter(new DictionaryToDictionaryDataSourceSettingsUpgraderAdapter(new MsSqlServerDataSourceSettingsReader())),
					new JObjectUpgraderAdapter(new DictionaryToDictionaryDataSourceSettingsUpgraderAdapter(new VerticaDataSourceSettingsReader())),
					new JObjectUpgraderAdapter(new DictionaryToDictionaryDataSourceSettingsUpgraderAdapter(new AzureSqlDataSourceSettingsReader())),
					new JObjectUpgraderAdapter(new DictionaryToDictionaryDataSourceSettingsUpgraderAdapter(new DynamicsAx5DataSourceSettingsReader())),
					new JObjectUpgraderAdapter(new DictionaryToDictionaryDataSourceSettingsUpgraderAdapter(new DynamicsAx6DataSourceSettingsReader())),
					new JObjectUpgraderAdapter(new DictionaryToDictionaryDataSourceSettingsUpgraderAdapter(new DynamicsAx7DataSourceSettingsReader())),
					new JObjectUpgraderAdapter(new LegacyNewDataSourceSettingsUpgraderAdapter(new FromV2016P0R56OdbcAdoDateFormatStringUpgrader())),
					new JObjectUpgraderAdapter(new TypedPropertiesToListDataSourceSettingsUpgraderAdapter(new DynamicsNavDataSourceSettingsUpgrader())),
					new JObjectUpgraderAdapter(new DictionaryToDictionaryDataSourceSettingsUpgraderAdapter(new DynamicsNavDataSourceSettingsCaptionUpgrader())),
					new JObjectUpgraderAdapter(new FromV2016P0R58NullDataSourceSettingsUpgrader()),
					new JObjectUpgraderAdapter(new TypedPropertiesToListDataSourceSettingsUpgraderAdapter(new SageX3DataSourceSettingsUpgrader())),
					new JObjectUpgraderAdapter(new DictionaryToDictionaryDataSourceSettingsUpgraderAdapter(new SageX3DataSourceSettingsReader())),
					new JObjectUpgraderAdapter(new DictionaryToDictionaryDataSourceSettingsUpgraderAdapter(new SageX3CaptionLanguageAndFolderToSettingOptionCaptionUpgrader())),
					new JObjectUpgraderAdapter(new DictionaryToDictionaryDataSourceSettingsUpgraderAdapter(new DynamicsAx5DataSourceOptionSettingsReader())),
					new JObjectUpgraderAdapter(new DictionaryToDictionaryDataSourceSettingsUpgraderAdapter(new DynamicsAx6DataSourceOptionSettingsReader())),
					new JObjectUpgraderAdapter(new DictionaryToDictionaryDataSourceSettingsUpgraderAdapter(new DynamicsAx7DataSourceOptionSettingsReader())),
					new JObjectUpgraderAdapter(new FromV2016P0R62MaximumDegreeOfParallelismSettingsUpgrader()),
					new JObjectUpgraderAdapter(new FromV2016P0R63SourceDataTypeUpgrader()),
					new JObjectUpgraderAdapter(new FromV2016P0R64PrimitiveSourceTypeUpgrader()),
					new JObjectUpgraderAdapter(new FromV2016P0R65CrmSourceSchemaDataTypeUpgrader()),
					new JObjectUpgraderAdapter(new DictionaryToDictionaryDataSourceSettingsUpgraderAdapter(new DynamicsAx5DataSourcePrimaryCompanySettingReader())),
					new JObjectUpgraderAdapter(new DictionaryToDictionaryDataSourceSettingsUpgraderAdapter(new DynamicsAx6DataSourcePrimaryCompanySettingReader())),
					new JObjectUpgraderAdapter(new DictionaryToDictionaryDataSourceSettingsUpgraderAdapter(new DynamicsAx7DataSourcePrimaryCompanySettingReader())),
					new JObjectUpgraderAdapter(new DictionaryToDictionaryDataSourceSettingsUpgraderAdapter(new SageX3DataSourcePrimaryCompanySettingReader())),
					new JObjectUpgraderAdapter(new DictionaryToDictionaryDataSourceSettingsUpgraderAdapter(new DynamicsNavDataSourcePrimaryCompanySettingReader())),
					new JObjectUpgraderAdapter(new OptionedStringListDataSourceSettingsUpgraderAdapter(new Serialization.Upgraders.V2016P0R69.SageX3StringListSettingUpgradeDescriptor())),
					new JObjectUpgraderAdapter(new OptionedStringListDataSourceSettingsUpgraderAdapter(new Serialization.Upgraders.V2016P0R70.DynamicsNavStringListSettingUpgradeDescriptor())),
					new JObjectUpgraderAdapter(new OptionedStringListDataSourceSettingsUpgraderAdapter(new Serialization.Upgraders.V2016P0R71.DynamicsAx5StringListSettingUpgradeDescriptor())),
					new JObjectUpgraderAdapter(new OptionedStringListDataSourceSettingsUpgraderAdapter(new Serialization.Upgraders.V2016P0R71.DynamicsAx6StringListSettingUpgradeDescriptor())),
					new JObjectUpgraderAdapter(new OptionedStringListDataSourceSettingsUpgraderAdapter(new Serialization.Upgraders.V2016P0R71.DynamicsAx7StringListSettingUpgradeDescriptor())),
					new JObjectUpgraderAdapter(new LegacyNewDataSourceSettingsUpgraderAdapter(new FromV2016P0R71OdbcAdoConcatAndLikeEscapeUpgrader())),
					new JObjectUpgraderAdapter(new LegacyNewDataSourceSettingsUpgraderAdapter(new FromV2016P0R73OdbcAdoDateFormatStringUpgrader())),
					new FromLegacyV2016P0R74ToV2016P1R01BridgingUpgrader(),
					new JObjectUpgraderAdapter(new LegacyNewDataSourceSettingsUpgraderAdapter(new FromV2016P1R01PostgreSqlConnectionStringUpgrader())),
					new JObjectUpgraderAdapter(new FromV2016P1R02DataSourceQualifiedTypeNameUpgrader()),
					new FromV2016P1R03TestConnectionSummaryBlobHashUpgrader(),
					new JObjectUpgraderAdapter(new LegacyNewDataSourceSettingsUpgraderAdapter(new FromV2016P1R04AdoDataSourceSettingsUpgrader())),
					new JObjectUpgraderAdapter(new FromV2016P1R05SettingsSummaryUpgrader()),
					new CompressedJsonStringUpgrader(DataSourceResourceVersion.V2016P1R06, DataSourceResourceVersion.V2016P1R07),
					new LocalizableStringDefaultCultureAndDifferentiatorUpgrader(DataSourceResourceVersion.V2016P1R07, DataSourceResourceVersion.V2016P1R08),
					new CompressedJObjectUpgraderAdapter(new LastKnownDiagnosticsUpgrader()),
					new CompressedJObjectUpgraderAdapter(new FromV2017P1R01DataSourceQualifiedTypeNameUpgrader()),
					new CompressedJObjectUpgraderAdapter(new LegacyDataSourceSettingsAndSummaryUpgraderAdapter(new FromV2017P1R02SageX3DataSourceSettingsUpgrader())),
					new CompressedJObjectUpgraderAdapter(new LegacyDataSourceSettingsAndSummaryUpgraderAdapter(new Serialization.Upgraders.DataSourceResource.V2017P1R04.ConnectionStringOverrideUpgrader())),
					new CompressedJObjectUpgraderAdapter(new LegacyDataSourceSettingsAndSummaryUpgraderAdapter(new Serialization.Upgraders.DataSourceResource.V2017P1R04.AxConnectionStringOverrideUpgrader())),
					new CompressedJObjectUpgraderAdapter(new TestConnectionResultUpgrader()),
					new CompressedJObjectUpgraderAdapter(new CacheKeysUpgrader()),
					new FromV2017P1R06RemoveCapabilitiesFromDataSourceResourcePropertiesUpgrader(),
					new CompressedJObjectUpgraderAdapter(new DataSourceSettingsUpgrader(new DataSourceSettingsUpgraderStringEncrypter(EncryptionSettingsProvider.KeyProvider))),
					new CompressedJObjectUpgraderAdapter(new Serialization.Upgraders.DataSourceResource.V2017P1R09.TableCacheKeysUpgrader()),
					new CompressedJObjectUpgraderAdapter(new DataSourceSettingsAndSummaryUpgraderAdapter(new ODataAzureMarketplaceUserKeySettingUpgrader())),
					new CompressedJObjectUpgraderAdapter(new FromV2017P1R10TableCacheKeysUpgrader()),
					new CompressedJObjectUpgraderAdapter(new FromV2017P1R11NameUpgrader()),
					new CompressedJObjectUpgraderAdapter(new DataSourceSettingsAndSummaryUpgraderAdapter(new FromV2017P2R01NullDataSourceSettingsUpgrader(new DataSourceSettingsUpgraderStringEncrypter(EncryptionSettingsProvider.KeyProvider)))),
					new CompressedJObjectUpgraderAdapter(new CacheGlobalAndTablesGenerationalIdUpgrader()),
					new CompressedJObjectUpgraderAdapter(new FromV2017P2R03DataSourceQualifiedTypeNameUpgrader()),
					new CompressedJObjectUpgraderAdapter(new FromV2017P2R04DataSourcePackageIdUpgrader()),
					new CompressedResourcePropertiesUpgraderAdapter(new FromV2017P3DataSourceResourcePropertiesPackageIdUpgrader()),
					new CompressedJObjectUpgraderAdapter(new FromV2017P4AddDataSourceSettingsVersionUpgrader()),
					new CompressedJObjectUpgraderAdapter(new FromV2017P5DataSourcePackageIdUpgrader()),
					new CompressedResourcePropertiesUpgraderAdapter(new FromV2017P5DataSourceResourcePropertiesPackageIdUpgrader()),
					new CompressedJObjectUpgraderAdapter(new FromV2019P1AddProfileAdditionalSourcesSetting()),
					new CompressedJObjectUpgraderAdapter(new FromV2020P1AddSourceTimeZoneIdPropertyToDataSource()),
					new CompressedJObjectUpgraderAdapter(new FromV2021P1AddUserDisable()),
					new CompressedJObjectUpgraderAdapter(new UpgradeFromV2021P2ClearsCacheGenerations()),
					new CompressedJObjectUpgraderAdapter(new FromV2021P3EmptyUpgrader()),
					new FromV2022P1SetOAuthTokenReferencesUpgrader(new OAuthTokenResourceXmlParser()),
					new CompressedResourcePropertiesUpgraderAdapter(new FromV2022P2DataSourceResourcePropertiesOAuthTokensUpgrader()),
					new CompressedJObjectUpgraderAdapter(new FromV2022P3DataSourceRetryDefaultsUpgrader()),
					new CompressedJObjectUpgraderAdapter(new FromV2022P4AdjustMinimumDataSourceRetryUpgrader()),
					new CompressedJObjectUpgraderAdapter(new FromV2022P5AddKnownSourceDimensionsUpgrader()),
					new CompressedJObjectUpgraderAdapter(new FromV2024P1AddAutoSourceLoadDefaultsUpgrader())
				};
				// Reads the provider's generic summary definitions once per property access. If
				// this property or AxUpgraders returns null, the Select calls on the next line
				// throw ArgumentNullException at once, because LINQ checks its source before
				// deferring. An empty sequence just adds no steps.
				IEnumerable<IDataSourceSettingsSummaryDefinition> upgraders = DataSourceSettingsSummaryUpgradeProvider.Upgraders;
				// Appends the summary definitions after the fixed list. Each generic definition is
				// wrapped as DataSourceSettingsSummaryUpgraderAdapter inside
				// JObjectUpgraderAdapter. Each Dynamics AX definition is wrapped as
				// DynamicsAxDataSourceSettingsSummaryUpgraderAdapter inside
				// JObjectUpgraderAdapter. Select and Concat are deferred, so these adapters are
				// built only while the result is enumerated, and enumerating the same result twice
				// builds them again. Only the list entries are created when the property is read.
				// For example, with a list of items L1..Ln, generic definitions g1 and g2, and one
				// AX definition a1, enumeration yields L1..Ln, then the adapters for g1 and g2,
				// then the adapter for a1.
				return Enumerable.Concat(resourceUpgraders, Enumerable.Concat(upgraders.Select((IDataSourceSettingsSummaryDefinition u) => new JObjectUpgraderAdapter(new DataSourceSettingsSummaryUpgraderAdapter(u))), DataSourceSettingsSummaryUpgradeProvider.AxUpgraders.Select((IDynamicsAxDataSourceSettingsSummaryDefinition u) => new JObjectUpgraderAdapter(new DynamicsAxDataSourceSettingsSummaryUpgraderAdapter(u)))));
			}
		}
	}
}
