/*
 * Supplies the ordered chain of upgrade steps for serialized pipeline resources, as one list of
 * ResourceUpgrade objects. Each step is an upgrader class from a version namespace, either used
 * directly or wrapped in an adapter. The adapter is a plain JObject adapter for the early steps, a
 * compressed JObject adapter for most later ones, and a compressed resource-properties adapter for
 * a single step. Entries whose names carry a version appear in non-decreasing version order, so
 * the list's order is the order in which the property yields the steps. Nothing is cached: every
 * read of the property builds a new set of objects.
 */
using System.Collections.Generic;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using ObmeDor.Core.Experimental;
using ObmeDor.UI.Resources.Serialization;
using ObmeDor.UI.Resources.Serialization.Upgraders;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2016P1R02;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2016P1R04;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2016P1R06;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P1R01;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P1R02;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P1R03;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P1R04;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P1R05;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P1R06;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P1R07;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P1R08;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P2R01;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P2R02;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P2R03;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P2R04;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P2R05;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P2R06;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P2R07;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P2R08;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P2R09;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2017P3;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2018P1;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2018P2;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2018P3;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2018P4;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2019P10;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2019P10R01;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2019P1;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2019P2;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2019P3;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2019P4;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2019P5;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2019P6;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2019P8;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2019P9;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2020P1;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2020P2;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2021P1;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2021P2;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2022P0;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2022P1;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2022P2;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2022P3;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2022P4;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2023P0;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2023P1;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2023P2;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2023P3;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2023P4;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2023P5;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2023P6;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2024P1;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2024P2;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2024P3;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2024P4;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2024P5;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2024P6;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2024P7;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2024P8;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2024P9;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2025P1;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2025P2;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2025P3;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2025P4;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2025P5;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2025P6;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2025P7;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2026P1;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2026P2;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2026P3;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2026P4;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2026P5;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2026P6;
using ObmeDor.UI.Resources.Serialization.Upgraders.PipelineResource.V2026P7;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2014P0R80;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R1;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R11;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R12;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R20;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R3;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R4;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R5;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R6;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R7;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R8;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R01;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R03;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R05;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R08;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R12;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R13;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R15;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R19;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R20;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R22;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R23;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R27;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R28;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R31;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R33P1;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R34;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R35;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R36;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R37;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R38;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R46;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R55;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R64;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R65;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R66;
using ObmeDor.UI.Resources.Serialization.Upgraders.V2016P1R07;
using ObmeDor.UI.Resources.TypeInfo;

namespace ObmeDor.UI.Resources.Serialization
{
	/// <summary>
	/// Static holder with no fields, so the Upgraders getter is its only source of state. Any
	/// caller that reads the property gets a list built entirely within that call and shares no
	/// upgrader instances with other callers.
	/// </summary>
	internal static class PipelineResourceUpgraderProvider
	{
		/// <summary>
		/// Exposed as IEnumerable&lt;ResourceUpgrade&gt;, so callers can only enumerate the result,
		/// although it is produced by ToReadOnlyList over a fixed array. The element order is the
		/// array's literal order. A step added at the end, after FromV2026P6EmptyMergeUpgrader, is
		/// yielded last.
		/// </summary>
		public static IEnumerable<ResourceUpgrade> Upgraders
		{
			// Each access runs every constructor in the array again. Reading the property twice
			// yields two distinct sets of upgraders, including separate GuidGenerator and
			// CompressedJsonObjectSerializer instances. A caller that keeps a step's object
			// identity or internal state must keep the returned list rather than read the property
			// again.
			get
			{
				// Steps up to FromV2016P1R01CrmNamespaceUpgrader are wrapped in
				// JObjectUpgraderAdapter. CompressedJsonStringUpgrader then comes next,
				// constructed with the explicit pair PipelineResourceVersion.V2016P1R02 and
				// V2016P1R03 instead of a version in its class name.
				// LocalizableStringDefaultCultureAndDifferentiatorUpgrader is constructed the same
				// way with V2016P1R04 and V2016P1R05. From that point on, wrapped steps use
				// CompressedJObjectUpgraderAdapter, and steps that take a serializer are given a
				// CompressedJsonObjectSerializer. Steps that convert text to localizable strings
				// each receive their own StringToLocalizableStringUpgrader, built over a fresh
				// GuidGenerator. Steps such as FromV2015P0R11PipelineResourcePropertiesUpgrader
				// and FromV2024P8AddChangeTrackingInfoToProperties appear without an adapter,
				// because they are ResourceUpgrade instances themselves.
				return (new ResourceUpgrade[]
				{
					new JObjectUpgraderAdapter(new FromV2014P0R80P1SourceSchemaAssemblyQualifiedNameUpgrader()),
					new JObjectUpgraderAdapter(new FromV2015P0R1MoveFirstStepMappingSettingsToLoaderUpgrader()),
					new JObjectUpgraderAdapter(new FromV2015P0R3MoveFirstStepMappingSettingsToLoaderUpgrader()),
					new JObjectUpgraderAdapter(new FromV2015P0R4InitialStepTypeUpgrader()),
					new JObjectUpgraderAdapter(new FromV2015P0R5P5EmptyDataSourceTableSettingsAssemblyQualifiedNameUpgrader()),
					new JObjectUpgraderAdapter(new FromV2015P0R5P5EmptyDataSourceSettingsAssemblyQualifiedNameUpgrader()),
					new JObjectUpgraderAdapter(new FromV2015P0R5P5SourceLookupAssemblyQualifiedNameUpgrader()),
					new JObjectUpgraderAdapter(new FromV2015P0R6LookupsAndCalculationsUpgrader()),
					new JObjectUpgraderAdapter(new FromV2015P0R7CreatingOutputColumnSettingsUpgrader()),
					new JObjectUpgraderAdapter(new FromV2015P0R8NameUpdateOptionsUpgrader()),
					new FromV2015P0R11PipelineResourcePropertiesUpgrader(),
					new JObjectUpgraderAdapter(new FromV2015P0R12LookupDataTypeUpgrader()),
					new JObjectUpgraderAdapter(new FromV2015P0R19ScheduledProcessOptionsSelectionUpgrader()),
					new JObjectUpgraderAdapter(new FromV2015P0R22FromDataSourceTableLoaderSourceSchemaUpgrader()),
					new JObjectUpgraderAdapter(new FromV2016P0R02DataSupplierColumnsUpgrader()),
					new JObjectUpgraderAdapter(new FromV2016P0R4SourceTableSchemaUpgrader()),
					new JObjectUpgraderAdapter(new FromV2016P0R07PelvazoCreatedTimeColumnsUpgrader()),
					new JObjectUpgraderAdapter(new FromV2016P0R11ZendeskSettingsUpgrader()),
					new JObjectUpgraderAdapter(new FromDateSettingsLoaderOverrideSettingsUpgrader()),
					new JObjectUpgraderAdapter(new FromDataSourceLoaderOverrideSettingsUpgrader()),
					new JObjectUpgraderAdapter(new FromV2016P0R14FromDataSourceSchemaUpgrader()),
					new FromV2016P0R18PipelineResourcePropertiesUpgrader(),
					new JObjectUpgraderAdapter(new FromV2016P0R19SourceLookupUpgrader()),
					new JObjectUpgraderAdapter(new FromV2016P0R22ProcessOptionsUpgrader()),
					new JObjectUpgraderAdapter(new FromV2016P0R22PipelinePelvazoColumnsUpgrader()),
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
					new JObjectUpgraderAdapter(new FromV2016P0R37P3ColumnReferenceListUpgrader()),
					new JObjectUpgraderAdapter(new FromV2016P0R37P3ColumnReferenceUpgrader()),
					new JObjectUpgraderAdapter(new LoaderDataSourceSettingsUpgrader()),
					new JObjectUpgraderAdapter(new LoaderDataSourceSettingCaptionOptionUpgrader()),
					new JObjectUpgraderAdapter(new FromV2016P0R63SourceDataTypeUpgrader()),
					new JObjectUpgraderAdapter(new FromV2016P0R64PrimitiveSourceTypeUpgrader()),
					new JObjectUpgraderAdapter(new FromV2016P0R65CrmSourceSchemaDataTypeUpgrader()),
					new JObjectUpgraderAdapter(new FromV2016P1R01CrmNamespaceUpgrader()),
					new CompressedJsonStringUpgrader(PipelineResourceVersion.V2016P1R02, PipelineResourceVersion.V2016P1R03),
					new CompressedJObjectUpgraderAdapter(new FromV2016P1R03ShouldCreatePkUpgrader()),
					new LocalizableStringDefaultCultureAndDifferentiatorUpgrader(PipelineResourceVersion.V2016P1R04, PipelineResourceVersion.V2016P1R05),
					new FromV2016P1R05SourceTableIdEmptySchemaUpgrader(new CompressedJsonObjectSerializer()),
					new CompressedJObjectUpgraderAdapter(new LoaderNameOverrideUpgrader()),
					new CompressedJObjectUpgraderAdapter(new PipelineColumnTranslationsUpgrader(new StringToLocalizableStringUpgrader(new GuidGenerator()))),
					new CompressedJObjectUpgraderAdapter(new PipelineNameAndDescriptionUpgrader(new StringToLocalizableStringUpgrader(new GuidGenerator()))),
					new CompressedJObjectUpgraderAdapter(new RelationshipNameAndDescriptionUpgrader(new StringToLocalizableStringUpgrader(new GuidGenerator()))),
					new CompressedJObjectUpgraderAdapter(new FromV2017P1R04PipelineColumnDescriptionsUpgrader(new StringToLocalizableStringUpgrader(new GuidGenerator()))),
					new CompressedJObjectUpgraderAdapter(new FromV2017P1R05RemoveColumnDescriptionsUpgrader()),
					new CompressedJObjectUpgraderAdapter(new From2017P1R06UpgradeDescriptionAndName(new StringToLocalizableStringUpgrader(new GuidGenerator()))),
					new CompressedJObjectUpgraderAdapter(new FromV2017P1R07UpgradeMeasureGroupCountMeasureName(new StringToLocalizableStringUpgrader(new GuidGenerator()))),
					new FromV2017P1R08ReferencesUpgrader(new CompressedJsonObjectSerializer()),
					new FromV2017P2R01PipelineDataSourceSettingsUpgrader(new CompressedJsonObjectSerializer(), new FromV2017P2R01SFromDataSourceLoaderDataSourceSettingsUpgrader()),
					new FromV2017P2R02DataSourceRefreshSettingsUpgrader(new CompressedJsonObjectSerializer()),
					new CompressedJObjectUpgraderAdapter(new FromV2017P2R03AddGlobalDateFilterSettingsUpgrader()),
					new CompressedJObjectUpgraderAdapter(new FromV2017P2R04AddGlobalDateFilterSettingsUpgrader()),
					new CompressedJObjectUpgraderAdapter(new FromV2017P2R05AddRelativeDatePipelineSettingsUpgrader()),
					new CompressedJObjectUpgraderAdapter(new FromV2017P2R06AddDataSourceSettingsVersionUpgrader()),
					new CompressedJObjectUpgraderAdapter(new FromV2017P2R07RemoveMetadataStringFromSourceTableSchemaUpgrader()),
					new CompressedJObjectUpgraderAdapter(new FromV2017P2R08FromDataSourceTableRemoveOrphanedSettingsUpgrader()),
					new CompressedJObjectUpgraderAdapter(new FromV2017P2R08RemoveOrphanedAnalyticsUpgrader()),
					new CompressedJObjectUpgraderAdapter(new FromV2017P2R10AddForReporting()),
					new CompressedJObjectUpgraderAdapter(new FromV2017P3MaterializationModeOverride()),
					new CompressedJObjectUpgraderAdapter(new FromV2018P1AddHistoryTableName()),
					new CompressedJObjectUpgraderAdapter(new FromV2018P2AddCalculationSettingStatus()),
					new CompressedJObjectUpgraderAdapter(new FromV2018P3RenameCalculationType()),
					new CompressedJObjectUpgraderAdapter(new FromV2018P4RelationshipDefaultHistoryRevisionColumn()),
					new CompressedJObjectUpgraderAdapter(new FromV2019P1AddDateBoundaryColumnsUpgrader()),
					new CompressedJObjectUpgraderAdapter(new FromV2019P2CdmColumnIdUpgrader(new GuidGenerator())),
					new CompressedJObjectUpgraderAdapter(new FromV2019P3ChangeRelationshipHistoryRevisionColumnToCreateTimeUpgrader()),
					new CompressedJObjectUpgraderAdapter(new FromV2019P4AddCdmColumnDescriptionUpgrader(new StringToLocalizableStringUpgrader(new GuidGenerator()))),
					new CompressedJObjectUpgraderAdapter(new FromV2019P5CdmConsolidateColumnNamesUpgrader(new StringToLocalizableStringUpgrader(new GuidGenerator()))),
					new CompressedJObjectUpgraderAdapter(new FromV2019P7SwitchToPrimaryKeyColumnReferenceUpgrader()),
					new CompressedJObjectUpgraderAdapter(new FromV2019P8DoNotEnforceKeyUniquenessForExistingPipelineViews()),
					new CompressedJObjectUpgraderAdapter(new FromV2019P9AddIncrementalLoadSourceType()),
					new CompressedJObjectUpgraderAdapter(new FromV2019P10AddCdmColumnOptionalUpgrader()),
					new FromV2019P10R01AddUnifiedLayerInfoToProperties(),
					new CompressedJObjectUpgraderAdapter(new FromV2020P1AddCdmColumnOptionalUpgrader()),
					new CompressedJObjectUpgraderAdapter(new FromV2020P2TruncatedDateColumnsToUseTimeZoneConversionsUpgrader()),
					new CompressedJObjectUpgraderAdapter(new FromV2021P2RelationshipCardinalityUpgrader()),
					new CompressedJObjectUpgraderAdapter(new FromV2021P2RelationshipCardinalityDefaultUpgrader()),
					new CompressedJObjectUpgraderAdapter(new FromV2022P0IsAddOnlyDefaultUpgrader()),
					new CompressedJObjectUpgraderAdapter(new FromV2022P1AddDefaultPartitionConfigurationUpgrader()),
					new CompressedJObjectUpgraderAdapter(new FromV2022P2AddPartitionSourceLoadTypeUpgrader()),
					new CompressedJObjectUpgraderAdapter(new FromV2022P3DefaultIncrementalPartitioning()),
					new CompressedJObjectUpgraderAdapter(new FromV2022P4EmptyMergeUpgrader()),
					new CompressedJObjectUpgraderAdapter(new FromV2023P0DefaultBulkLoadEmptyPartitionThreshold()),
					new CompressedJObjectUpgraderAdapter(new FromV2023P1DefaultEnumConfigurationUpgrader()),
					new CompressedResourcePropertiesUpgraderAdapter(new FromV2023P2PipelineResourcePropertiesAddRelationshipId()),
					new CompressedJObjectUpgraderAdapter(new FromV2023P3DataEntryCellTypesUpgrader()),
					new CompressedJObjectUpgraderAdapter(new FromV2023P4IncrementalBulkWithPartitionsUpgrader()),
					new CompressedJObjectUpgraderAdapter(new FromV2023P5UseDataEntrySpecificDataType()),
					new CompressedJObjectUpgraderAdapter(new FromV2023P6DataEntryEnumDataTypeUpgrader()),
					new CompressedJObjectUpgraderAdapter(new FromV2024P1RemoveIncrementalPartitioningUpgrader()),
					new CompressedJObjectUpgraderAdapter(new FromV2024P2AddCaptureSourceDeletesUpgrader()),
					new CompressedJObjectUpgraderAdapter(new FromV2024P3AddPIIDetectionRestEndpoint(new GuidGenerator())),
					new CompressedJObjectUpgraderAdapter(new FromV2024P4AddEntityRecognitionRestEndpoint(new GuidGenerator())),
					new CompressedJObjectUpgraderAdapter(new FromV2024P5RemoveSourceDeleteSupportSnapshot()),
					new CompressedJObjectUpgraderAdapter(new FromV2024P6AddOpenAIQueryModes()),
					new CompressedJObjectUpgraderAdapter(new FromV2024P7MoveOpenAISubscriptionKeyToResource()),
					new FromV2024P8AddChangeTrackingInfoToProperties(),
					new CompressedJObjectUpgraderAdapter(new FromV2024P9RemoveDataEntryDataType()),
					new CompressedJObjectUpgraderAdapter(new FromV2025P1AddIsAttributeRelationship()),
					new CompressedJObjectUpgraderAdapter(new FromV2025P2AddStartOfYear()),
					new CompressedJObjectUpgraderAdapter(new FromV2025P3AddIncrementalOverrideCondition()),
					new CompressedJObjectUpgraderAdapter(new FromV2025P4AddIsSystemToSourceColumns()),
					new CompressedJObjectUpgraderAdapter(new FromV2025P5AddSourceSystemColumnsToFromPipelineLoader()),
					new CompressedJObjectUpgraderAdapter(new FromV2025P6AddPartitionSize()),
					new CompressedJObjectUpgraderAdapter(new FromV2025P7AddAutoLoadSettings()),
					new CompressedJObjectUpgraderAdapter(new FromV2026P1DefaultForNullActiveDataRange()),
					new CompressedJObjectUpgraderAdapter(new FromV2026P2RenameLinkFormatColumnsToAttributes()),
					new CompressedJObjectUpgraderAdapter(new FromV2026P3AddSemanticLayerTypeToDatesSettings()),
					new CompressedJObjectUpgraderAdapter(new FromV2026P4UseTokenBasedLinkAttributes()),
					new CompressedJObjectUpgraderAdapter(new FromV2026P5AddCustomLinkTemplate()),
					new CompressedJObjectUpgraderAdapter(new FromV2026P6EmptyMergeUpgrader())
				}).ToReadOnlyList();
			}
		}
	}
}
