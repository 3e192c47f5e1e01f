/*
 * Lists the validation outcome codes as a plain enum with no explicit values, so each member's
 * value is its declaration position. The values run from 0 for Error to 481 for
 * ModelIsNotPublished, 482 members in all. The comment headings group codes by area only in the
 * text; a heading has no effect on values, and some headings appear twice. Inserting, removing or
 * reordering any member shifts the number of every member after it.
 */
using System.Diagnostics;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace ObmeDor.Core.DomainModel.Validation
{
    /// <summary>
    /// LocalizableEnum names ValidationCodeText as the text type for these members, and
    /// JavaScriptEnum carries the namespace string for the enum's JavaScript form.
    /// </summary>
    [LocalizableEnum(typeof(ValidationCodeText))]
    [JavaScriptEnum("ObmeDor.Core.DomainModel.Validation")]
    public enum ValidationCode
    {
        /// <summary>
        /// Error is 0 and comes before every heading, so it is the value that
        /// default(ValidationCode) or an unassigned ValidationCode field holds.
        /// </summary>
        Error,

        // Warehouse
        PipelineNoUniqueName,
        /// <summary>
        /// PipelineNoUniqueTableName is 2. This Warehouse block runs from 1 to 8, and a second
        /// Warehouse heading further down holds 388 to 394.
        /// </summary>
        PipelineNoUniqueTableName,
        EmptyPipelineDisplayName,
        InvalidPipelineDatabaseName,
        KeyColumnHasNullValues,
        PipelineViewsExceedWarehouseLimit,
        PipelineKeyMissing,
        PipelineKeysAreNotGuaranteedToBeUnique,

        // Incremental loading
        TimestampIncrementalLoadColumnMissingFromSource,
        /// <summary>
        /// Incremental loading spans 9 to 21. Several checks come as source, staging and
        /// data-supplier variants, such as the timestamp column codes 9, 10 and 11.
        /// </summary>
        TimestampIncrementalLoadColumnMissingFromStaging,
        TimestampIncrementalLoadColumnMissingFromDataSupplierSource,
        StagingKeyNotDefinedWhenIncremental,
        PipelineHasNoKeyColumnsForIncremental,
        PipelineHasNoTimestampColumnForIncremental,
        PipelineHasNoCreatedTimeColumnForDefaultAddOnlyIncremental,
        PipelineHasNoCreatedTimeColumnForQuickAddOnlyIncremental,
        DataSourceIncrementalLoadColumnNotSelected,
        DataSourceIncrementalLoadColumnNotSelectedFromDataSupplier,
        TimestampColumnDataTypeInvalid,
        BulkIncrementalPartitionColumnMissingFromSource,
        BulkIncrementalPartitionColumnMissingFromStaging,

        // Auto source load - most columns are optional
        AutoSourceLoadCreatedDateColumnMissingFromSource,
        /// <summary>
        /// Auto source load spans 22 to 27. The created-date and modified-date columns each get
        /// three codes: missing from source, missing from staging and invalid data type.
        /// </summary>
        AutoSourceLoadCreatedDateColumnMissingFromStaging,
        AutoSourceLoadCreatedDateColumnDataTypeInvalid,
        AutoSourceLoadModifiedDateColumnMissingFromSource,
        AutoSourceLoadModifiedDateColumnMissingFromStaging,
        AutoSourceLoadModifiedDateColumnDataTypeInvalid,

        //Partitioning
        PartitioningColumnMissingFromSource,
        /// <summary>
        /// Partitioning holds only 28 and 29, its source and staging variants.
        /// </summary>
        PartitioningColumnMissingFromStaging,

        // Picklists
        PicklistPipelinePrimaryKey,
        /// <summary>
        /// Picklists span 30 to 39. More picklist codes with similar names, such as
        /// PicklistPipelineRefreshTimeout, sit in the trailing block from 448 onward, so both
        /// ranges may need checking when picklist handling changes.
        /// </summary>
        PicklistPipelineNoAdditionalKeys,
        PicklistCaptionKeyIsResolvable,
        PicklistCaptionIsStringDataType,
        PicklistValueIsSupportedDataType,
        PicklistHasNoMembers,
        PicklistMemberRefreshTimedOut,
        PicklistMemberRefreshFailed,
        PicklistPipelineMaxMembers,
        PicklistHasCompositeKey,

        // Pelvazo model
        DatabaseNameUsedByAnotherModel,
        /// <summary>
        /// The model block spans 40 to 47.
        /// </summary>
        CubeNameUsedByAnotherModel,
        InvalidTimeZone,
        EmptyModelDisplayName,
        InvalidModelDatabaseName,
        InvalidModelDefaultCultureName,
        NoMeasureGroupsOrDimensionsInModel,
        CubeIsTooNew,

        // Pipelines
        StepColumnDisplayNameEmpty,
        /// <summary>
        /// Pipelines span 48 to 61. DataEntryIncompatibleData, alone under its own heading, follows
        /// as 62.
        /// </summary>
        StepDuplicateColumnDatabaseName,
        StepDuplicateColumnDisplayName,
        UnmappedInputColumn,
        InvalidColumnDatabaseName,
        UnmappedColumnInvalidColumnDatabaseName,
        UnmappedColumnStepDuplicateColumnDatabaseName,
        WarehouseTimestampColumnRemoved,
        WarehouseCreatedTimeColumnRemoved,
        StepHasNoColumns,
        StepDependencyCycle,
        StepDependencyCycleFromInheritedScripts,
        UnknownPicklistPipeline,
        PicklistDataTypeOutOfSync,

        // Data entry
        DataEntryIncompatibleData,

        // Lite mode
        LiteModeAttributeDisplayTypeInvalid,
        /// <summary>
        /// Lite mode spans 63 to 67, and the Dimensions codes follow at 68 to 70.
        /// </summary>
        LiteModeHierarchyKeyLevelExists,
        LiteModeAttributeColumnsRequired,
        LiteModeGranularityNotReduced,
        LiteModeDimensionIsNotMeasureGroup,

        // Dimensions
        PrimaryKeyRequiredForDimension,
        PrimaryKeyAttributeNotEnabled,
        DimensionNotRelatedTo,

        // Measure Group
        MeasureGroupHasNoMeasures,
        /// <summary>
        /// Measure Group spans 71 to 85. Its duplicate-name codes run from 81 to 84, and
        /// DaxMeasureNameEmpty closes the range at 85.
        /// </summary>
        MeasureGroupHasNoRelationships,
        MeasureGroupHasRelationshipsToAllMeasureFilteringDimensions,
        EmptyCountMeasureName,
        InvalidKeyAttributeDisplayType,
        MeasureAggregationAverageNotSupported,
        MeasureAggregationLastNonEmptyNotSupported,
        MeasureAggregationNotSupportedForDataType,
        HistorySnapshotMeasureAggregationTypeInvalid,
        AnalyticsNameColumnMissing,
        DuplicateAttributeNames,
        DuplicateMeasureNames,
        DuplicateMeasureNamesCountMeasure,
        DuplicateMeasureNamesDaxMeasure,
        DaxMeasureNameEmpty,

        // Cube Relationships
        AttributeDisplayParentChildDataTypeMismatch,
        /// <summary>
        /// This Cube Relationships heading covers 86 to 100. A second heading with the same title
        /// later covers 127 to 131.
        /// </summary>
        AttributeDisplayParentChildMustBeSingular,
        AttributeDisplayParentChildKeyCountMismatch,
        AttributeDisplayParentChildKeyDataTypeMismatch,
        AttributePropertyOfAttributeMissing,
        AttributePropertyOfAttributeNotEnabled,
        AttributePropertyOfAttributeDisplayTypeInvalid,
        AttributePropertyOfAttributeLessGranular,
        AttributeOrderByAttributeMissing,
        AttributeOrderByAttributeNotEnabled,
        AttributeOrderByAttributeNotProperty,
        AttributePropertyCycle,
        AttributeOwnAdditionalKeyColumn,
        AttributeAdditionalKeyColumnMissing,
        AttributeAdditionalKeyColumnIsInvalidDataType,

        // Cube Columns
        ColumnIsInvalidDataType,

        // Cube Measures
        MultipleDistinctCountMeasures,
        /// <summary>
        /// Cube Measures span 102 to 104.
        /// </summary>
        DistinctCountMeasureHasNullValues,
        LastNonEmptyMeasureNotRelatedToDateDimension,

        // Dimensions and Measure Groups
        DuplicateDimensionNames,
        /// <summary>
        /// This heading covers 105 to 107. MeasureNameEmpty, 107, sits here rather than in the
        /// Measure Group range.
        /// </summary>
        DuplicateMeasureGroupNames,
        MeasureNameEmpty,

        // Link Attributes
        LinkTemplateMissing,
        /// <summary>
        /// Link attributes span 108 to 112.
        /// </summary>
        LinkTemplateNotResolvable,
        LinkFormatAttributesAreAllMapped,
        LinkFormatAttributeColumnMissing,
        LinkFormatAttributeNotPropertyOfLinkAttribute,

        // Hierarchies
        DuplicateHierarchyNames,
        /// <summary>
        /// Hierarchies span 113 to 120.
        /// </summary>
        DuplicateHierarchyLevels,
        HierarchyLevelColumnMissing,
        HierarchyNotEnoughLevels,
        HierarchyKeyLevelNotFinalLevel,
        HierarchyLevelAttributeDisplayTypeInvalid,
        HierarchyLevelAttributeAnalyticsDisabled,
        CalendarHierarchyAttributeNonDateReportingType,

        // Pipeline Indexes
        PipelineNotMaterializedForIndex,
        /// <summary>
        /// Pipeline index codes span 121 to 126.
        /// </summary>
        IndexColumnsUnique,
        NonEmptyIndexName,
        IndexNameNotUnique,
        IndexColumnsMustExist,
        IndexColumnsSelectedNoLongerExist,

        // Cube Relationships
        RelationshipNameEmptyOrNull,
        /// <summary>
        /// These are 127 to 131, the second Cube Relationships range.
        /// </summary>
        DuplicateRelationshipNames,
        DuplicateCubeRelationshipDimensionNames,
        NonDefaultCubeRelationshipNameClashesWithDefaultDimensionName,
        RelationshipPipelineNameCollision,

        // Warehouse Relationships
        MissingPrimaryKeyInRelationship,
        /// <summary>
        /// Warehouse relationships span 132 to 149. The last two, 148 and 149, are named for
        /// operators rather than keys.
        /// </summary>
        RelationshipPkTableMissing,
        RelationshipHasNoPkColumn,
        RelationshipPkColumnNotUnique,
        RelationshipPkColumnMissing,
        RelationshipHasNoFkColumn,
        RelationshipFkColumnMissing,
        RelationshipMappingContainsUnmatchedDataTypes,
        RelationshipMappingContainsDifferentDataTypes,
        RelationshipNameDoesNotUniquelyIdentifyPrimaryKeyDimension,
        RelationshipDoesNotMapToLogicalKeys,
        AttributeRelationshipDoesNotMapToLogicalKeys,
        RelationshipDoesNotMapToWarehouseKeys,
        RelationshipPkHasNoLogicalKeys,
        RelationshipHasNoMappings,
        CubeRelationshipIsSelfRelationship,
        CannotCompareTwoOperandsWithUnaryOperator,
        TwoColumnsComparedWithInOperator,

        // RuleGroup Relationships
        RelationshipHasNoRevisionInferenceColumn,
        /// <summary>
        /// RuleGroup relationships span 150 to 169. The RelationshipClause codes from 154 to 159
        /// name pairings of column, literal and parameter operands.
        /// </summary>
        RelationshipRevisionInferenceColumnMissing,
        RelationshipRevisionInferenceColumnDataTypeInvalid,
        RelationshipRevisionInferenceColumnIsPelvazoTimestampColumn,
        RelationshipClauseIncompatibleColumnColumnExpressions,
        RelationshipClauseColumnColumnExpressionsDifferentDataType,
        RelationshipClauseIncompatibleColumnLiteralExpressions,
        RelationshipClauseIncompatibleLiteralColumnExpressions,
        RelationshipClauseIncompatibleLiteralLiteralExpressions,
        RelationshipClauseIncompatibleParameterColumnExpressions, 
        ColumnClauseExpressionHasNoColumn,
        ColumnClauseExpressionDoesNotExist,
        LiteralClauseExpressionDoesNotExist,
        ParameterClauseExpressionDoesNotExist,
        RelationshipClauseParameterComparedWithLiteral,
        UnaryOperatorIsAppliedToALiteral,
        BinaryOperatorDoesNotHaveTwoOperands,
        ColumnDataTypeIncompatibleWithOperator,
        RelationshipClauseHasNoExpressions,
        FlexibleRelationshipHasNoClause,

        // Flexible Relationships
        RelationToBridgePipelineDoesNotExist,
        /// <summary>
        /// Flexible relationships span 170 to 179.
        /// </summary>
        BridgePipelineDoesNotExist,
        BridgeDoesNotRelateToRelationToBridgePipeline,
        IntermediateRelationshipDoesNotExist,
        IntermediatePipelineDoesNotExist,
        DimensionRelationshipDoesNotExist,
        DimensionPipelineDoesNotExist,
        RelationshipCardinalityMissing,
        AmbiguousPaths,
        RelationshipWillCreateTabularCycle,

        // Dates
        NonChronologicalDateRange,
        /// <summary>
        /// Dates hold 180 to 182.
        /// </summary>
        NonChronologicalOptionalDateRange,
        InvalidDateFormat,

        // Calendars
        EmptyCalendarName,
        /// <summary>
        /// Calendars span 183 to 190.
        /// </summary>
        DuplicateCalendarName,
        UnsupportedDateRange,
        UnsupportedOptionalDateRange,
        InvalidCalendarWeekPattern,
        NoCalendars,
        DatePipelineMissingDateBoundaryColumns,
        GlobalDateFilterDateRangeRequired,

        // Calculations
        CalculationInvalidExpression,
        /// <summary>
        /// Calculations span 191 to 207. The column-setting codes 205 to 207 follow the not-set and
        /// does-not-exist pattern of the parameter pair 203 and 204, then add a wrong-type code.
        /// </summary>
        CalculationTemplateInvalidExpression,
        CalculationParseError,
        CalculationReferencesWarehouseTable,
        CalculationReferencesStagingTable,
        CalculationEmptyExpression,
        CalculationPrerequisiteMissing,
        CalculationExpressionNotApplied,
        CalculationParametersDoNotExist,
        CalculationTemplateDoNoExist,
        ExpressionCalculationTemplateSettingIsEmpty,
        ExpressionCalculationTemplateSettingPipelineReferenceIsInvalid,
        ParameterCalculationTemplateSettingParameterIsNotSet,
        ParameterCalculationTemplateSettingParameterDoNotExist,
        ColumnCalculationTemplateSettingColumnIsNotSet,
        ColumnCalculationTemplateSettingColumnDoNotExist,
        ColumnCalculationTemplateSettingColumnShouldBeADateTime,

        //Calculation Templates: Time Zones
        TimeZoneConversionHasNoInputColumn,
        /// <summary>
        /// This heading covers 208 to 227: the input column at 208 to 210, the source zone at 211
        /// to 214 and the target zone at 215 to 218. The SqlStatement codes at 219 to 227 also
        /// count into this range because they follow under the same heading.
        /// </summary>
        TimeZoneConversionInputColumnMissing,
        TimeZoneConversionInputColumnInvalidDataType,
        TimeZoneConversionSourceTimeZoneParameterMissing,
        TimeZoneConversionSourceTimeZoneParameterInvalidDataType,
        TimeZoneConversionSourceTimeZoneParameterNotATimeZone,
        TimeZoneConversionSourceTimeZoneNotSupported,
        TimeZoneConversionTargetTimeZoneParameterMissing,
        TimeZoneConversionTargetTimeZoneParameterInvalidDataType,
        TimeZoneConversionTargetTimeZoneParameterNotATimeZone,
        TimeZoneConversionTargetTimeZoneNotSupported,
        SqlStatementInvalidExpression,
        SqlStatementParseError,
        SqlStatementReferencesWarehouseTable,
        SqlStatementReferencesStagingTable,
        SqlStatementEmptyExpression,
        SqlStatementMissingPrerequisitePipeline,
        SqlStatementExpressionStatusIndeterminate,
        SqlStatementNotApplied,
        SqlStatementParametersDoNotExist,
        
        //Calculation Templates: Geocoding
        UnknownRuleColumn,
        /// <summary>
        /// Geocoding spans 228 to 233, starting with two rule-column codes whose names carry no
        /// template prefix.
        /// </summary>
        InvalidRuleColumnDataType,
        RestGeocodingLocationColumnIsSelected,
        RestGeocodingLocationColumnIsResolvable,
        RestGeocodingLocationColumnIsValidDataType,
        RestGeocodingSubscriptionKeyIsNotEmpty,
        
        //Calculation Templates: Sentiment Analysis
        RestSentimentAnalysisTextColumnIsSelected,
        /// <summary>
        /// Sentiment analysis spans 234 to 238, in the order selected, resolvable, valid data type,
        /// service URL and subscription key.
        /// </summary>
        RestSentimentAnalysisTextColumnIsResolvable,
        RestSentimentAnalysisTextColumnIsValidDataType,
        RestSentimentAnalysisLanguageServiceUrlIsNotEmpty,
        RestSentimentAnalysisSubscriptionKeyIsNotEmpty,
        
        //Calculation Templates: PII Detection
        RestPIIDetectionTextColumnIsSelected,
        /// <summary>
        /// PII detection spans 239 to 243 in the same order as sentiment analysis.
        /// </summary>
        RestPIIDetectionTextColumnIsResolvable,
        RestPIIDetectionTextColumnIsValidDataType,
        RestPIIDetectionLanguageServiceUrlIsNotEmpty,
        RestPIIDetectionSubscriptionKeyIsNotEmpty,
        
        //Calculation Templates: Entity Recognition
        RestEntityRecognitionTextColumnIsSelected,
        /// <summary>
        /// Entity recognition spans 244 to 249, repeating that order and adding
        /// RestEntityRecognitionHasEntities as 249.
        /// </summary>
        RestEntityRecognitionTextColumnIsResolvable,
        RestEntityRecognitionTextColumnIsValidDataType,
        RestEntityRecognitionLanguageServiceUrlIsNotEmpty,
        RestEntityRecognitionSubscriptionKeyIsNotEmpty,
        RestEntityRecognitionHasEntities,
        
        //Calculation Template: OpenAI
        RestOpenAISubscriptionKeyIsNotEmpty,
        /// <summary>
        /// OpenAI spans 250 to 256. Unlike the other REST templates, it opens with the subscription
        /// key before the column codes.
        /// </summary>
        RestOpenAIQuestionIsNotEmpty,
        RestOpenAITextColumnIsSelected,
        RestOpenAITextColumnIsResolvable,
        RestOpenAITextColumnIsValidDataType,
        RestOpenAIQueryIsNotEmpty,
        RestOpenAIAllParametersAreSelected,

        // Pipeline calculation templates
        ForecastingTimeColumnIsSelected,
        /// <summary>
        /// Forecasting spans 257 to 262: selected, resolvable and valid-type codes for the time
        /// column, then the same three for the value column.
        /// </summary>
        ForecastingTimeColumnIsResolvable,
        ForecastingTimeColumnIsValidDataType,
        ForecastingValueColumnIsSelected,
        ForecastingValueColumnIsResolvable,
        ForecastingValueColumnIsValidDataType,


        // Queries
        // Queries: From source, From Warehouse, From Source Warehouse, From SQL, From Warehouse SQL, From Source Warehouse SQL, From Data Entry
        SourceSchemaRefreshMayBeRequired,
        /// <summary>
        /// The query codes shared across loader kinds span 263 to 275.
        /// </summary>
        SourceSchemaRefreshRequired,
        LoaderQueryIsStale,
        LoaderDependencyCycle,
        LoaderDependencyCycleFromInheritedScripts,
        DataSourceDoesNotExist,
        LoaderDoesntSynchronizeDeletes,
        MissingSourcePipeline,
        LoaderAdditionalKeyColumnMissing,
        LoaderAdditionalKeyColumnMissingInDataSupplier,
        LoaderPrimaryKeyMissing,
        LoaderPrimaryKeyMissingInDataSupplier,
        RequiredSourceColumnForDeletesNotSelected,

        // From SQL
        InvalidFromSqlLoaderExpression,
        /// <summary>
        /// From SQL spans 276 to 281, and the single From Warehouse SQL code is 282.
        /// </summary>
        EmptyFromSqlLoaderExpression,
        DataSourceNotQueryable,
        FromQueryLoaderMissingDependency,
        FromSqlLoaderQueryParameterDoesNotExist,
        ParameterFormatSpecifierInvalid,

        //From Warehouse SQL
        FromWarehouseSqlLoaderQueryParameterDoesNotExist,

        // From Source/Source
        PrimarySourceTableMustExistInPrimaryDataSource,
        /// <summary>
        /// From Source spans 283 to 290.
        /// </summary>
        PrimarySourceTableRequired,
        SourceTableDoesntExistInDataSource,
        SourceTableDoesntExistInAnyDataSources,
        SourceTableSchemaMissing,
        SourceTableSchemasMissing,
        SourceTableSchemaTooDifferent,
        SourceTableSchemaMissingKeys,

        // Source Data Filters
        SourceFilterClauseHasNoColumn,
        /// <summary>
        /// Source data filters span 291 to 312, the largest block. Many checks repeat for the
        /// column, the primary data supplier and the additional data supplier, as at 292 to 294.
        /// </summary>
        SourceFilterClauseMissingColumn,
        SourceFilterClausePrimaryDataSupplierMissingColumn,
        SourceFilterClauseAdditionalDataSupplierMissingColumn,
        SourceFilterClauseHasNoValueColumn,
        SourceFilterClauseMissingValueColumn,
        SourceFilterClausePrimaryDataSupplierMissingValueColumn,
        SourceFilterClauseAdditionalDataSupplierMissingValueColumn,
        SourceFilterClauseMissingValue,
        SourceFilterClauseMissingValueParameter,
        SourceFilterClauseLiteralValueIncompatibleWithColumnDataType,
        SourceFilterClauseValueColumnDataTypeInvalid,
        SourceFilterClauseValueColumnDataTypeInvalidForDataSupplier,
        SourceFilterClauseValueColumnDataTypeDifferent,
        SourceFilterClauseValueColumnDataTypeDifferentForDataSupplier,
        SourceFilterClauseColumnOperatorInvalid,
        SourceFilterClauseColumnOperatorInvalidInDataSupplier,
        SourceFilterClauseValueParameterDataTypeInvalid,
        SourceFilterClauseValueIsColumn,
        TwoSourceColumnsComparedWithInOperator,
        DataSourceSourceClauseIsValid,
        DataSupplierSourceClauseIsValid,

        // Global data filters
        GlobalFilterColumnDoesNotExist,
        /// <summary>
        /// Global data filters hold 313 and 314.
        /// </summary>
        GlobalFilterColumnMustBeDateType,


        // Union
        UnionEmptyUnionPipeline,
        /// <summary>
        /// Union spans 315 to 319.
        /// </summary>
        UnionMissingUnionPipeline,
        UnionMappingContainsUnmatchedDataTypes,
        UnionMappingWarehouseTimestampColumnsNotMapped,
        UnionMappingWarehouseCreatedTimeColumnsNotMapped,

        // Lookup
        LookupMissingRelationship,
        /// <summary>
        /// Lookup spans 320 to 328.
        /// </summary>
        LookupMissingTargetColumn,
        LookupMissingMappingColumn,
        LookupShouldBeOnSubsequentStep,
        LookupPathPipelineHasNoTimestamp,
        LookupPathPipelineIsFullLoad,
        LookupDataTypeIsIncompatible,
        LookupTargetsNonUniqueData,
        LookupOnPrimaryKeyCanIntroduceDuplicates,

        // Filter
        FilterClauseHasNoColumn,
        /// <summary>
        /// Filter spans 329 to 340. Several names match Source Data Filter codes but have no
        /// data-supplier variants.
        /// </summary>
        FilterClauseMissingColumn,
        FilterClauseHasNoValueColumn,
        FilterClauseMissingValueColumn,
        FilterClauseMissingValue,
        FilterClauseMissingValueParameter,
        FilterClauseValueDataTypeInvalid,
        FilterClauseValueColumnDataTypeInvalid,
        FilterClauseValueColumnDataTypeDifferent,
        FilterClauseValueColumnInOperator,
        FilterClauseValueParameterDataTypeInvalid,
        FilterClauseColumnOperatorInvalid,

        // Aggregate
        AggregateHasGroupings,
        /// <summary>
        /// Aggregate spans 341 to 345.
        /// </summary>
        AggregationNotSupportedForDataType,
        AggregationForWarehouseTimestampIsMax,
        AggregationForWarehouseCreatedTimeIsMin,
        AggregationTypeNotSupported,

        // Unpivot
        UnpivotHasMeasureColumns,
        /// <summary>
        /// Unpivot spans 346 to 352.
        /// </summary>
        UnpivotPivotKeyValueSet,
        UnpivotMeasureColumnUsed,
        UnpivotMeasureExists,
        UnpivotDuplicate,
        UnpivotMeasureColumnIncomplete,
        UnpivotStepNotSupportedByWarehouse,

        // History/Revision
        HistoryRevisionKeyIsNotWarehouseKey,
        /// <summary>
        /// History/Revision spans 353 to 363. Further history codes sit at 442 and 443 in the Role
        /// range and at 458 in the trailing block.
        /// </summary>
        HistoryStepNotSingular,
        HistoryStepNotLastStep,
        HistoryTablePublishedKeysChanged,
        HistoryTablePublishedColumnDataTypeIncompatible,
        HistoryStepNotTrackingAnyColumns,
        HistoryStepCubeDoesNotSupportLastNonEmpty,
        HistoryTableNameIsEmpty,
        HistoryTableNameAlreadyExists,
        HistoryRevisionTimestampMissing,
        HistoryHasNonRevisionPrimaryKey,

        // Common Data Model
        CdmColumnUnmapped,
        /// <summary>
        /// Common Data Model holds 364 to 366.
        /// </summary>
        CdmTemplateDoesNotExist,
        CdmTemplateHasNoMappedPipeline,

        // Process
        DuplicateProcessConfigurationNames,
        /// <summary>
        /// Process spans 367 to 371.
        /// </summary>
        ProcessConfigurationHasNoTargets,
        ProcessConfigurationProcessWarehouseHasNoTargets,
        ProcessConfigurationPipelineMissing,
        ProcessConfigurationDataScriptMissing,

        // Data source
        EmptyDataSourceDisplayName,
        /// <summary>
        /// Data source spans 372 to 387. ParameterNameIsNotUniqueInModel, 375, sits here rather
        /// than under Parameters. DataSourceSettingDeprecated, 387, and
        /// DataSourceSettingIsDeprecated, 451, are separate values.
        /// </summary>
        DataSourceNameIsNotUnique,
        DataSourceRequiresUpgrade,
        ParameterNameIsNotUniqueInModel,
        DataSourcePackageIsNotOnNuGetFeeds,
        DataSourceIsFromFuture,
        DataSourceNotLicensed,
        DataSourceConnectionFailed,
        DataSourceConnectionWarning,
        DataSourceConnectionNotTested,
        DataSourceConnectionStatusStale,
        DataSourceSchemaStale,
        DataSourceCodeAlreadyExists,
        DataSourceOAuthSettingsStale,
        DataSourceQueryCapabilityDeprecated,
        DataSourceSettingDeprecated,

        // Warehouse
        InvalidWarehousePrimaryKeyDataType,
        /// <summary>
        /// The second Warehouse range spans 388 to 394. WarehouseStorageProcessLimitExceeded, 394,
        /// is a different value from WarehouseStorageLimitExceeded, 480, in the trailing block.
        /// </summary>
        WarehouseNeedsInitialization,
        WarehouseNeedsUpgrade,
        WarehouseReadFailed,
        WarehouseTooNew,
        WarehouseCollationMismatch,
        WarehouseStorageProcessLimitExceeded,

        // Scripts
        DuplicateProcessScriptName,
        /// <summary>
        /// Scripts span 395 to 415. The five cyclic-dependency codes are at 410 to 414, and
        /// PipelineDependsOnStructureScript closes the range at 415.
        /// </summary>
        DataScriptHasNoDependenciesOrDependents,
        ProcessScriptHasSelfDependency,
        ModifiedPipelineIsNotMaterialized,
        StructureScriptModifiesPipelines,
        DataScriptDependsOnStructureScript,
        StructureScriptDependsOnDataScript,
        ScriptReferenceIsInvalid,
        ScriptReferenceIsDisabled,
        ScriptExplicitPipelineReferenceIsInvalid,
        ScriptScriptPipelineReferenceIsInvalid,
        StructureScriptHasExplicitPipelineReference,
        StructureScriptDependsOnAllPipelines,
        ProcessScriptStatementIsEmpty,
        ProcessScriptParameterDoesNotExist,
        ProcessScriptScriptDependencyHasCyclicDependency,
        ProcessScriptPipelineDependencyHasCyclicDependency,
        ProcessScriptInheritedScriptDependencyHasCyclicDependency,
        PipelineDataScriptHasCyclicDependency,
        StructureScriptHasCyclicDependency,
        PipelineDependsOnStructureScript,

        // Parameters
        ParameterNameIsNotUnique,
        /// <summary>
        /// Parameters span 416 to 420.
        /// </summary>
        ParameterNameIsNotAlphanumeric,
        ParameterValueIsNotCompatibleWithDataType,
        ParameterMissingValue,
        ParameterMissingName,

        //Role
        RoleNameInvalid,
        /// <summary>
        /// Role codes proper span 421 to 441.
        /// </summary>
        RoleNoUniqueName,
        RoleMemberHasUnresolvableUsers,
        RoleMemberIsUnresolvable,
        RoleMemberProviderIsUnavailable,
        RoleUsersStale,
        RoleDimensionNotInRoleSchema,
        RoleDimensionNotInCube,
        RoleDimensionAttributeNotInCube,
        RoleSchemaPipelineMissing,
        RoleSchemaPipelineNotForReporting,
        RoleSchemaModulesMissing,
        RoleDimensionParentChildFilteredByKey,
        RoleDimensionFilterMemberNamedSetMissing,
        RoleDimensionFilterMemberNamedSetNotSingular,
        RoleDimensionFilterMemberNamedSetNoConnection,
        RoleNotLicensedForAllMemberAccess,
        RoleAllMemberAccessNotSupportedForTabular,
        RoleSqlUserNameInvalid,
        RoleSqlUserPasswordNotComplexEnough,
        RoleTableFilterNotInRoleSchema,
        /// <summary>
        /// The codes 442 to 444 follow the role codes under the same heading, so by position they
        /// fall in the Role range whatever their names say.
        /// </summary>
        HistoryStepCannotTrackChanges,
        HistoryRevisionKeyIsNotCubeKey,
        MeasureAggregationNotSupportedForMaterializationMode,

        /// <summary>
        /// The codes 445 to 447 follow a blank line with no heading. Their names match 13, 14 and
        /// 67, with ChangeTracking in place of Incremental or LiteMode.
        /// </summary>
        PipelineHasNoKeyColumnsForChangeTracking,
        PipelineHasNoTimestampColumnForChangeTracking,
        ChangeTrackingDimensionIsNotMeasureGroup,

        /// <summary>
        /// Codes the rules and the modeller's screens use that the list above lacked; placed last
        /// so that existing members keep their numbers.
        /// </summary>
        CalculationSettingsInvalid,
        /// <summary>
        /// The trailing block runs 448 to 481. Several names here echo earlier ones but are
        /// distinct values; for example, EnumPipelinePrimaryKey is 456 while
        /// PicklistPipelinePrimaryKey is 30.
        /// </summary>
        CalculationSettingsTemplateInvalid,
        CanConnectToTableau,
        DataSourceSettingIsDeprecated,
        DataTypesIncompatible,
        EnumCaptionIsStringDataType,
        EnumCaptionKeyIsResolvable,
        EnumPipelineNoAdditionalKeys,
        EnumPipelinePrimaryKey,
        EnumValueIsSupportedDataType,
        HistoryRevisionKeyIsPipelineKey,
        MergeKeysDoNotMatch,
        MergeModelCodeMustBeUniqueWithinSolutionFolder,
        MergePipelineColumnNotFound,
        MergePipelineColumnsMissing,
        MergePipelineDoesNotExist,
        MergeTargetDoesNotHaveKeys,
        MergingWithinModel,
        ModelDoesNotExist,
        ModelMergeHasNoPrimary,
        ModelMergePipelineAdditionalColumnNotFound,
        PartitioningIncrementalMissingStagingKey,
        PicklistCaptionColumnIsNotConfigured,
        PicklistCaptionIsResolvable,
        PicklistPipelineAdditionalKeysExist,
        PicklistPipelineHasNoMembers,
        PicklistPipelineMaxMembersIssue,
        PicklistPipelineNoPrimaryKeyDefined,
        PicklistPipelineRefreshFailed,
        PicklistPipelineRefreshTimeout,
        PicklistRefreshHasTimedOut,
        PicklistRefreshWasSuccessful,
        WarehouseStorageLimitExceeded,
        /// <summary>
        /// ModelIsNotPublished, 481, is the last and highest value, so a code added after it would
        /// take 482.
        /// </summary>
        ModelIsNotPublished
    }
}
