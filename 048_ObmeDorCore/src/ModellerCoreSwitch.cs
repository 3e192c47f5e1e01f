/*
 * Defines the modelling core's feature switches as public static fields of one static class. Each
 * field is built by the class's static initializer from a name, a group, a description, a stage
 * and, for some, an array of dependency strings. Almost every name comes from nameof, so a switch
 * is named after its field; one switch passes a fixed string instead. No field reads another, so
 * the order of declaration does not matter. How stages and dependencies take effect is decided by
 * the FeatureSwitch type and by the code that reads these fields, not here.
 */
using GarmeFen.Core.FeatureSwitching;
using Pelvazo.FeatureSwitching;

namespace ObmeDor.Core
{
    /// <summary>
    /// Static holder only: it has no constructor, methods or instance state. Callers reach each
    /// switch as ModellerCoreSwitch plus the field name, and each field is built once when the type
    /// is initialized.
    /// </summary>
    public static class ModellerCoreSwitch
    {
        /// <summary>
        /// The first two arguments are the switch name and its group, passed by position;
        /// description and stage are passed by parameter name. nameof gives the text
        /// "SchemaBinding", so renaming the field also renames the switch, which changes the name
        /// under which any setting for it is matched.
        /// </summary>
        public static FeatureSwitch SchemaBinding = new FeatureSwitch(
            nameof(SchemaBinding),
            FeatureSwitchGroup.K22,
            description: "Generate views with SchemaBinding option to support row-level security in the warehouse",
            stage: FeatureSwitchStage.Permanent
        );
        /// <summary>
        /// Starts the run of switches created with stage Partial. The stage is only a value handed
        /// to FeatureSwitch; this class gives it no meaning of its own.
        /// </summary>
        public static readonly FeatureSwitch CanUpgradeNonReadOnlySolution = new FeatureSwitch(
            nameof(CanUpgradeNonReadOnlySolution),
            FeatureSwitchGroup.K28,
            description: "Can a non-readonly solution be upgraded by the user",
            stage: FeatureSwitchStage.Partial
        );
        /// <summary>
        /// This switch and the next share group K31 and stage Partial, but no dependsOn ties them
        /// together. Each can therefore be switched on or off without the other.
        /// </summary>
        public static readonly FeatureSwitch CreateAdUsers = new FeatureSwitch(
            nameof(CreateAdUsers),
            FeatureSwitchGroup.K31,
            description: "Create AD users in the warehouse",
            stage: FeatureSwitchStage.Partial
        );
        public static readonly FeatureSwitch AzureWarehouseDirectoryUser = new FeatureSwitch(
            nameof(AzureWarehouseDirectoryUser),
            FeatureSwitchGroup.K31,
            description: "Connect to Azure SQL warehouses as an Entra ID user",
            stage: FeatureSwitchStage.Partial
        );
        /// <summary>
        /// Takes no dependsOn. Later switches list the lower-case literal "columnstore" as a
        /// dependency; that literal is a plain string and is not tied to this field's name, so the
        /// compiler cannot keep the two in step.
        /// </summary>
        public static readonly FeatureSwitch ColumnarIndexOption = new FeatureSwitch(
            nameof(ColumnarIndexOption),
            FeatureSwitchGroup.K34,
            description: "Enables the Column Store option for indexes",
            stage: FeatureSwitchStage.Partial
        );

        /// <summary>
        /// Stage Available. Like most switches here it has no dependencies, so its dependsOn
        /// argument keeps whatever default FeatureSwitch gives it.
        /// </summary>
        public static readonly FeatureSwitch PipelineDaxTab = new FeatureSwitch(
            nameof(PipelineDaxTab),
            FeatureSwitchGroup.K35,
            description: "Enable 'DAX' tab on Pipelines deploying to Tabular Models",
            stage: FeatureSwitchStage.Available
        );
        /// <summary>
        /// The dependency is an array of strings. The literal "Tabular" recurs in several later
        /// switches, so a change to that dependency's name must be repeated in every copy.
        /// </summary>
        public static readonly FeatureSwitch AzureAnalysisServices = new FeatureSwitch(
            nameof(AzureAnalysisServices),
            FeatureSwitchGroup.K39,
            description: "Allow Azure Analysis Services model server connections",
            stage: FeatureSwitchStage.Available,
            dependsOn: new[] { "Tabular" }
        );

        /// <summary>
        /// Filed in the Development group instead of a numbered one, as is the following switch.
        /// Both use stage Partial.
        /// </summary>
        public static readonly FeatureSwitch AdditionalLookupTimestampColumns = new FeatureSwitch(
            nameof(AdditionalLookupTimestampColumns),
            FeatureSwitchGroup.Development,
            description: "Add a timestamp column per lookup to the pipelines lookup views",
            stage: FeatureSwitchStage.Partial
        );
        /// <summary>
        /// Independent of the previous lookup switch: neither lists the other in dependsOn, so
        /// either can be on alone.
        /// </summary>
        public static readonly FeatureSwitch AddOnlyLookupChanges = new FeatureSwitch(
            nameof(AddOnlyLookupChanges),
            FeatureSwitchGroup.Development,
            description: "Enable optimizations around add only lookups",
            stage: FeatureSwitchStage.Partial
        );
        /// <summary>
        /// Shares group K49 with the next switch but uses stage Permanent, while that one uses
        /// Partial.
        /// </summary>
        public static readonly FeatureSwitch HashLiteModePk = new FeatureSwitch(
            nameof(HashLiteModePk),
            FeatureSwitchGroup.K49,
            description: "Use hashing to generate the key values for stand-alone pipelines",
            stage: FeatureSwitchStage.Permanent
        );
        /// <summary>
        /// The name is negative. Switching it on removes a behaviour (truncation) rather than
        /// adding one, so its on state means less is done.
        /// </summary>
        public static readonly FeatureSwitch DisableStringTruncation = new FeatureSwitch(
            nameof(DisableStringTruncation),
            FeatureSwitchGroup.K49,
            description: "Don't truncate strings during source migration",
            stage: FeatureSwitchStage.Partial
        );
        /// <summary>
        /// Placed in the Testing group. The description is still one string argument, even though
        /// it begins on the line after description:.
        /// </summary>
        public static readonly FeatureSwitch DisableDataSourceValidation = new FeatureSwitch(
            nameof(DisableDataSourceValidation),
            FeatureSwitchGroup.Testing,
            description:
            "Disable validation on data sources to allow processing with invalid data sources. Migrate source data should be unchecked on process",
            stage: FeatureSwitchStage.Partial
        );
        /// <summary>
        /// Concerns tabular relationships but, unlike the tabular switches further down, lists no
        /// "Tabular" dependency.
        /// </summary>
        public static readonly FeatureSwitch TabularRelationshipCardinality = new FeatureSwitch(
            nameof(TabularRelationshipCardinality),
            FeatureSwitchGroup.K52,
            description: "Show UI for configuring the cardinality of tabular relationships",
            stage: FeatureSwitchStage.Permanent
        );
        /// <summary>
        /// Stage Available, in group K55; it has no dependencies.
        /// </summary>
        public static readonly FeatureSwitch WarehouseRetryByDefault = new FeatureSwitch(
            nameof(WarehouseRetryByDefault),
            FeatureSwitchGroup.K55,
            description: "Warehouse retry by default",
            stage: FeatureSwitchStage.Available
        );

        /// <summary>
        /// The dependency is written "columnstore" in lower case, exactly as in the row-store
        /// preview switch below. Any new switch that needs the same dependency should copy that
        /// exact spelling.
        /// </summary>
        public static readonly FeatureSwitch CompatibilityMode = new FeatureSwitch(
            nameof(CompatibilityMode),
            FeatureSwitchGroup.K57,
            description:
            "Enable compatibility mode selection for clustered columnstore storage mode. Once a compatibility mode is selected the model must be processed to complete the change",
            stage: FeatureSwitchStage.Available,
            dependsOn: new[] { "columnstore" }
        );

        /// <summary>
        /// Shares group K57 with the compatibility-mode switch above but carries no dependency.
        /// </summary>
        public static readonly FeatureSwitch PreferDisplayNames = new FeatureSwitch(
            nameof(PreferDisplayNames),
            FeatureSwitchGroup.K57,
            description: "Prefer to use captions as physical names for newly added pipelines and selected columns",
            stage: FeatureSwitchStage.Available
        );

        /// <summary>
        /// Group K60, stage Available, no dependencies.
        /// </summary>
        public static readonly FeatureSwitch SelectMissingColumnsOnSchemaUpdate = new FeatureSwitch(
            nameof(SelectMissingColumnsOnSchemaUpdate),
            FeatureSwitchGroup.K60,
            description: "Select missing columns when refreshing or applying source schema changes",
            stage: FeatureSwitchStage.Available
        );

        /// <summary>
        /// Stage Partial with no dependency, although it affects cube data types.
        /// </summary>
        public static readonly FeatureSwitch UseSsasCurrencyType = new FeatureSwitch(
            nameof(UseSsasCurrencyType),
            FeatureSwitchGroup.K61,
            description: "Numeric measures use Currency as the cube data type",
            stage: FeatureSwitchStage.Partial
        );

        /// <summary>
        /// The only switch whose name is not nameof of its field: it is registered as
        /// "ForceTableStorePreviews". Renaming the field leaves that name unchanged, while editing
        /// the literal changes the name under which the switch is matched.
        /// </summary>
        public static readonly FeatureSwitch ForceRowStorePreviews = new FeatureSwitch(
            "ForceTableStorePreviews",
            FeatureSwitchGroup.K63,
            description:
            "Use rowstore mode for preview tables; this can help if you get errors about XML columns",
            stage: FeatureSwitchStage.Partial,
            dependsOn: new[] { "columnstore" }
        );

        /// <summary>
        /// Another negative switch: turning it on stops the hints from being emitted. It shares
        /// group K64 with the next switch.
        /// </summary>
        public static readonly FeatureSwitch DisableTablockHints = new FeatureSwitch(
            nameof(DisableTablockHints),
            FeatureSwitchGroup.K64,
            description:
            "Disable tablock hints for InsertFromSelect queries, which can expose a sql bug that deadlocks queries",
            stage: FeatureSwitchStage.Available
        );


        /// <summary>
        /// Stage Partial, while the other K64 switch is Available; the two are unrelated.
        /// </summary>
        public static readonly FeatureSwitch RetryOnDatabaseQuotaReached = new FeatureSwitch(
            nameof(RetryOnDatabaseQuotaReached),
            FeatureSwitchGroup.K64,
            description: "Retry on Database Quota reached errors",
            stage: FeatureSwitchStage.Partial
        );

        /// <summary>
        /// Group V2024_3 is declared here between K64 and K69 switches. Declaration order has no
        /// effect, because each initializer stands alone.
        /// </summary>
        public static readonly FeatureSwitch SkipRedundantUniquenessEnforcement = new FeatureSwitch(
            nameof(SkipRedundantUniquenessEnforcement),
            FeatureSwitchGroup.V2024_3,
            description:
            "Skip uniqueness enforcement on views when it seems like duplicates shouldn't happen",
            stage: FeatureSwitchStage.Available
        );

        /// <summary>
        /// Depends on the literal "Partitioning". ConfigurableStartOfYearPartitioning, further
        /// down, does not list this dependency.
        /// </summary>
        public static readonly FeatureSwitch ConfigurableBulkPartitionThreshold = new FeatureSwitch(
            nameof(ConfigurableBulkPartitionThreshold),
            FeatureSwitchGroup.K69,
            description: "Allows the empty partition trigger for bulk historical load to be overriden",
            stage: FeatureSwitchStage.Partial,
            dependsOn: new[] { "Partitioning" }
        );

        /// <summary>
        /// "PicklistPipelines" is also the dependency of ConfigurablePicklistCount. Both copies are
        /// string literals and must be kept identical by hand.
        /// </summary>
        public static readonly FeatureSwitch EnumPipelines = new FeatureSwitch(
            nameof(EnumPipelines),
            FeatureSwitchGroup.K70,
            description: "Allow pipelines to be configured to define picklist types",
            stage: FeatureSwitchStage.Available,
            dependsOn: new[] { "PicklistPipelines" }
        );

        /// <summary>
        /// Group K73, stage Available, no dependencies.
        /// </summary>
        public static readonly FeatureSwitch ManualRelationshipDetection = new FeatureSwitch(
            nameof(ManualRelationshipDetection),
            FeatureSwitchGroup.K73,
            description: "Enable the ability to manually create relationships between tables",
            stage: FeatureSwitchStage.Available
        );

        /// <summary>
        /// The literal "RestStep" is also the dependency of three later switches. Those copies are
        /// strings, not nameof(RestStep), so renaming this field would not update them.
        /// </summary>
        public static readonly FeatureSwitch RestStep = new FeatureSwitch(
            nameof(RestStep),
            FeatureSwitchGroup.V2024_1,
            description: "Enable the creation of REST steps",
            stage: FeatureSwitchStage.Available,
            dependsOn: new[] { "RestStep" });

        /// <summary>
        /// One of the three switches that depend on "RestStep"; the others are PIIRestStep and
        /// EntityRecognitionRestStep.
        /// </summary>
        public static readonly FeatureSwitch OpenAIRestStep = new FeatureSwitch(
            nameof(OpenAIRestStep),
            FeatureSwitchGroup.V2024_4,
            description: "Enable sending queries to OpenAI from the REST step",
            stage: FeatureSwitchStage.Available,
            dependsOn: new[] { "RestStep" });

        /// <summary>
        /// Stage Permanent. The constructor call is closed on the description line, so there is no
        /// separate closing line.
        /// </summary>
        public static readonly FeatureSwitch DateDiffValidationError = new FeatureSwitch(
            nameof(DateDiffValidationError),
            FeatureSwitchGroup.V2024_2,
            description:
            "When enabled the date difference calculation template will show a validation error if the input column is not a date type",
            stage: FeatureSwitchStage.Permanent);

        /// <summary>
        /// Kept apart from SourceDimensionsV2 further down. No dependsOn links the two, so both can
        /// be on at once, and any choice between them is made where they are read.
        /// </summary>
        public static readonly FeatureSwitch SourceDimensionsV1 = new FeatureSwitch(
            nameof(SourceDimensionsV1),
            FeatureSwitchGroup.V2024_5,
            description:
            "New models have Source Dimension Version set to 1. Version 1 adjusts Sage X3 source dimension behaviour. No effect on existing models",
            stage: FeatureSwitchStage.Available);

        /// <summary>
        /// First of three V2024_3 switches that all depend on "LicensePlan2024"; the string must
        /// match in each of them.
        /// </summary>
        public static readonly FeatureSwitch UnlicensedDataSourceDisablingWithTrialPeriod = new FeatureSwitch(
            nameof(UnlicensedDataSourceDisablingWithTrialPeriod),
            FeatureSwitchGroup.V2024_3,
            description:
            "When enabled, unlicensed data sources will be disabled after a trial period",
            stage: FeatureSwitchStage.Available,
            dependsOn: new[] { "LicensePlan2024" });

        /// <summary>
        /// Shares group V2024_3 and the "LicensePlan2024" dependency with the switches on either
        /// side.
        /// </summary>
        public static readonly FeatureSwitch LicensedAdvancedPipelineSteps = new FeatureSwitch(
            nameof(LicensedAdvancedPipelineSteps),
            FeatureSwitchGroup.V2024_3,
            description:
            "Make advanced pipeline step types (SQL, Unpivot, History) licensed feature",
            stage: FeatureSwitchStage.Available,
            dependsOn: new[] { "LicensePlan2024" });

        /// <summary>
        /// A negative switch: turning it on hides the UI. It depends on the same licence-plan
        /// literal as the two switches above.
        /// </summary>
        public static readonly FeatureSwitch DisableScriptUI = new FeatureSwitch(
            nameof(DisableScriptUI),
            FeatureSwitchGroup.V2024_3,
            description:
            "Disable the script UI",
            stage: FeatureSwitchStage.Available,
            dependsOn: new[] { "LicensePlan2024" });

        /// <summary>
        /// Testing group and stage Partial, like DisableDataSourceValidation.
        /// </summary>
        public static readonly FeatureSwitch PicklistRefreshForceFreshData = new FeatureSwitch(
            nameof(PicklistRefreshForceFreshData),
            FeatureSwitchGroup.Testing,
            description: "Always use fresh data (not staging/preview) data when refreshing picklists",
            stage: FeatureSwitchStage.Partial
        );

        /// <summary>
        /// Placed in the Experimental group, stage Partial.
        /// </summary>
        public static readonly FeatureSwitch CheckUniquenessWithoutMaterializing = new FeatureSwitch(
            nameof(CheckUniquenessWithoutMaterializing),
            FeatureSwitchGroup.Experimental,
            description: "Use a query to detect duplicates instead of materializing the keys",
            stage: FeatureSwitchStage.Partial
        );

        /// <summary>
        /// Experimental and Partial, independent of the uniqueness switch above.
        /// </summary>
        public static readonly FeatureSwitch CastNonMatchingFilterColumns = new FeatureSwitch(
            nameof(CastNonMatchingFilterColumns),
            FeatureSwitchGroup.Experimental,
            description:
            "When data types participating in a relationship join or filter condition don't match, cast to a compatible type",
            stage: FeatureSwitchStage.Partial
        );

        /// <summary>
        /// Group V2024_9, stage Available, no dependencies.
        /// </summary>
        public static readonly FeatureSwitch IncrementalCaptureSourceDeletes = new FeatureSwitch(
            nameof(IncrementalCaptureSourceDeletes),
            FeatureSwitchGroup.V2024_9,
            description:
            "Allows capturing source deletes when processing incremental",
            stage: FeatureSwitchStage.Available
        );

        /// <summary>
        /// Depends on "RestStep", like the other REST endpoint switches.
        /// </summary>
        public static readonly FeatureSwitch PIIRestStep = new FeatureSwitch(
            nameof(PIIRestStep),
            FeatureSwitchGroup.V2024_10,
            description:
            "Enable PII endpoint",
            stage: FeatureSwitchStage.Available,
            dependsOn: new[] { "RestStep" });

        /// <summary>
        /// The dependency "Data limits" contains a space. This shows that dependency strings are
        /// free text and need not be valid C# identifiers.
        /// </summary>
        public static readonly FeatureSwitch DayDataLimits = new FeatureSwitch(
            nameof(DayDataLimits),
            FeatureSwitchGroup.V2024_10,
            description:
            "Enforce data limits after day-based data limit",
            stage: FeatureSwitchStage.Available,
            dependsOn: new[] { "Data limits" });

        // Appended: DerivedIncrementalLoadSettingsProvider (another version) gates partitioned loads on it; this version
        // loads partitions ungated, so it is Permanent (on unless overridden).
        public static readonly FeatureSwitch WarehousePartitioning = new FeatureSwitch(
            nameof(WarehousePartitioning),
            FeatureSwitchGroup.V2024_10,
            description:
            "Partitioned loads of source tables",
            stage: FeatureSwitchStage.Permanent);

        // Appended: TableauUsageRuleSet (and 068's TableauFeatureSwitchRuleSet) show the Tableau rules only when it is on.
        public static readonly FeatureSwitch Tableau = new FeatureSwitch(
            nameof(Tableau),
            FeatureSwitchGroup.V2024_10,
            description:
            "Tableau deployment of the warehouse",
            stage: FeatureSwitchStage.Available);

        // Appended: the solution-folder merge cluster (068's CreateMergeResource, ConvertModelToSolutionFolder, the merge
        // configuring job and judge, the solution-folder view and validation) does its work only when it is on.
        public static readonly FeatureSwitch Merge = new FeatureSwitch(
            nameof(Merge),
            FeatureSwitchGroup.Experimental,
            description:
            "Merge pipelines of the models in a solution folder",
            stage: FeatureSwitchStage.Partial);

        /// <summary>
        /// The last of the three switches that depend on "RestStep".
        /// </summary>
        public static readonly FeatureSwitch EntityRecognitionRestStep = new FeatureSwitch(
            nameof(EntityRecognitionRestStep),
            FeatureSwitchGroup.V2024_10,
            description:
            "Enable entity recognition endpoint",
            stage: FeatureSwitchStage.Available,
            dependsOn: new[] { "RestStep" });

        /// <summary>
        /// The field name is used as the switch name as it stands. The switch is placed in the
        /// Experimental group with stage Partial.
        /// </summary>
        public static readonly FeatureSwitch ChrisMagicArchive = new FeatureSwitch(
            nameof(ChrisMagicArchive),
            FeatureSwitchGroup.Experimental,
            description:
            "Hijack compensating history step processing for archive support",
            stage: FeatureSwitchStage.Partial);


        /// <summary>
        /// Stage Partial in group V2024_12, with no dependencies.
        /// </summary>
        public static readonly FeatureSwitch AllowConfigurationOfMaxParallelForCubeProcessing = new FeatureSwitch(
            nameof(AllowConfigurationOfMaxParallelForCubeProcessing),
            FeatureSwitchGroup.V2024_12,
            description: "Allow configuration of max parallel value for cube processing",
            stage: FeatureSwitchStage.Partial);

        /// <summary>
        /// Development group. The description frames it as a debugging aid, and it uses stage
        /// Partial.
        /// </summary>
        public static readonly FeatureSwitch DoNotFullLoadOnDataEntryChange = new FeatureSwitch(
            nameof(DoNotFullLoadOnDataEntryChange),
            FeatureSwitchGroup.Development,
            description:
            "Don't full load warehouse/cube on data entry data changes. This may be useful for debugging purposes.",
            stage: FeatureSwitchStage.Partial);

        /// <summary>
        /// First of three parameter-initialization switches in V2025_01. This one uses stage
        /// Permanent, while the other two use Available.
        /// </summary>
        public static readonly FeatureSwitch DisableAx5ParameterInitialization = new FeatureSwitch(
            nameof(DisableAx5ParameterInitialization),
            FeatureSwitchGroup.V2025_01,
            description: "Don't auto-populate currency parameters for AX5 connections",
            stage: FeatureSwitchStage.Permanent);

        /// <summary>
        /// A negative switch like its two siblings: turning it on stops currency parameters being
        /// filled in.
        /// </summary>
        public static readonly FeatureSwitch DisableAxParameterInitialization = new FeatureSwitch(
            nameof(DisableAxParameterInitialization),
            FeatureSwitchGroup.V2025_01,
            description: "Don't auto-populate currency parameters for AX6/AX7 connections",
            stage: FeatureSwitchStage.Available);

        /// <summary>
        /// The third sibling; each of the three covers its own connection type and none depends on
        /// another.
        /// </summary>
        public static readonly FeatureSwitch DisableNavParameterInitialization = new FeatureSwitch(
            nameof(DisableNavParameterInitialization),
            FeatureSwitchGroup.V2025_01,
            description: "Don't auto-populate currency parameters for NAV/BC on-prem connections",
            stage: FeatureSwitchStage.Available);

        /// <summary>
        /// Depends on the literal "Budgeting".
        /// </summary>
        public static readonly FeatureSwitch RelativeCalendarLevelAttributes = new FeatureSwitch(
            nameof(RelativeCalendarLevelAttributes),
            FeatureSwitchGroup.V2025_03,
            description: "Calendar level attributes relate to the other levels in the same calendar",
            stage: FeatureSwitchStage.Available,
            dependsOn: new[] { "Budgeting" });


        /// <summary>
        /// Group V2025_03, stage Available, no dependencies.
        /// </summary>
        public static readonly FeatureSwitch AutoMaterializationMode = new FeatureSwitch(
            nameof(AutoMaterializationMode),
            FeatureSwitchGroup.V2025_03,
            description: "Auto materialization mode option (default) for pipelines",
            stage: FeatureSwitchStage.Available);


        /// <summary>
        /// Group V2025_04, stage Available.
        /// </summary>
        public static readonly FeatureSwitch CancelWarehouseQueriesWhenProcessing = new FeatureSwitch(
            nameof(CancelWarehouseQueriesWhenProcessing),
            FeatureSwitchGroup.V2025_04,
            description: "Profiling and preview queries will be cancelled when processing",
            stage: FeatureSwitchStage.Available);

        /// <summary>
        /// A further V2025_04 switch; on means the tables are kept rather than deleted.
        /// </summary>
        public static readonly FeatureSwitch NonTransientIncrementalLoadTables = new FeatureSwitch(
            nameof(NonTransientIncrementalLoadTables),
            FeatureSwitchGroup.V2025_04,
            description: "Don't delete incremental load tables after use",
            stage: FeatureSwitchStage.Available);

        /// <summary>
        /// The last of three V2025_04 switches; it has no dependencies.
        /// </summary>
        public static readonly FeatureSwitch RestrictTabularColumnAvailabilityInMdx = new FeatureSwitch(
            nameof(RestrictTabularColumnAvailabilityInMdx),
            FeatureSwitchGroup.V2025_04,
            description:
            "Improve tabular processing performance by restricting which columns are made available in MDX",
            stage: FeatureSwitchStage.Available);

        /// <summary>
        /// Pairs with the next switch. One covers the cloud database and the other a local server,
        /// and they are set separately with no link between them.
        /// </summary>
        public static readonly FeatureSwitch GreatestSqlGeneration = new FeatureSwitch(
            nameof(GreatestSqlGeneration),
            FeatureSwitchGroup.Experimental,
            description:
            "Use GREATEST in SQL generation for lookup timestamp column aggregation in Azure SQL.",
            stage: FeatureSwitchStage.Partial);

        /// <summary>
        /// Its description warns about older server versions. The class makes no version check, so
        /// any guard must live where the switch is read.
        /// </summary>
        public static readonly FeatureSwitch GreatestSqlGenerationForLocal = new FeatureSwitch(
            nameof(GreatestSqlGenerationForLocal),
            FeatureSwitchGroup.Experimental,
            description:
            "Use GREATEST in SQL generation for lookup timestamp column aggregation for MSSQL server. Will cause issues in SQL Server versions earlier than 2022.",
            stage: FeatureSwitchStage.Partial);

        /// <summary>
        /// Group V2025_06 is declared before a V2025_05 switch. As elsewhere, the order here has no
        /// effect.
        /// </summary>
        public static readonly FeatureSwitch WarehouseMaintenance = new FeatureSwitch(
            nameof(WarehouseMaintenance),
            FeatureSwitchGroup.V2025_06,
            description:
            "Allow warehouse maintenance to be run at the end of model processing",
            stage: FeatureSwitchStage.Available);

        /// <summary>
        /// Stage Available. The description says errors cause the initialize step to be skipped
        /// when the switch is on.
        /// </summary>
        public static readonly FeatureSwitch PermitErrorsInInitializeWarehouse = new FeatureSwitch(
            nameof(PermitErrorsInInitializeWarehouse),
            FeatureSwitchGroup.V2025_05,
            description:
            "Initialize Warehouse will be skipped on errors",
            stage: FeatureSwitchStage.Available);

        /// <summary>
        /// Experimental and Partial.
        /// </summary>
        public static readonly FeatureSwitch FullProcessDimensionsOnAttributeRelationshipsChanged = new FeatureSwitch(
            nameof(FullProcessDimensionsOnAttributeRelationshipsChanged),
            FeatureSwitchGroup.Experimental,
            description:
            "Use full process for all dimensions if any attribute relationships or cube dimensions were changed",
            stage: FeatureSwitchStage.Partial);

        /// <summary>
        /// Concerns partitioning but lists no "Partitioning" dependency, unlike
        /// ConfigurableBulkPartitionThreshold.
        /// </summary>
        public static readonly FeatureSwitch ConfigurableStartOfYearPartitioning = new FeatureSwitch(
            nameof(ConfigurableStartOfYearPartitioning),
            FeatureSwitchGroup.V2025_07,
            description:
            "Select the first month of year to be used with year based partitioning",
            stage: FeatureSwitchStage.Available);

        /// <summary>
        /// The description holds escaped quotes (\"), so the stored text contains literal double
        /// quotes around Detail attribute.
        /// </summary>
        public static readonly FeatureSwitch DetailAttributeDisplayType = new FeatureSwitch(
            nameof(DetailAttributeDisplayType),
            FeatureSwitchGroup.V2025_08,
            description:
            "Allow users to select \"Detail attribute\" as a column's Attribute display type. Detail attribute will be the default for new columns in fact dimensions.",
            stage: FeatureSwitchStage.Available);

        /// <summary>
        /// Group V2025_08, stage Available.
        /// </summary>
        public static readonly FeatureSwitch SmarterIncrementalLoad = new FeatureSwitch(
            nameof(SmarterIncrementalLoad),
            FeatureSwitchGroup.V2025_08,
            description:
            "Detect changed rows using a query, which is then used to filter the pipeline output before merging into the warehouse",
            stage: FeatureSwitchStage.Available);

        /// <summary>
        /// Stage Permanent in group V2025_09.
        /// </summary>
        public static readonly FeatureSwitch IncrementalUniquenessCheck = new FeatureSwitch(
            nameof(IncrementalUniquenessCheck),
            FeatureSwitchGroup.V2025_09,
            description:
            "Check view uniqueness incrementally",
            stage: FeatureSwitchStage.Permanent);


        /// <summary>
        /// Stage Partial. It shares the "PicklistPipelines" dependency with EnumPipelines.
        /// </summary>
        public static readonly FeatureSwitch ConfigurablePicklistCount = new FeatureSwitch(
            nameof(ConfigurablePicklistCount),
            FeatureSwitchGroup.V2025_09,
            description:
            "Expose the MaximumPicklistMemberCount setting to configure the maximum number of members allowed in a picklist",
            stage: FeatureSwitchStage.Partial,
            dependsOn: new[] { "PicklistPipelines" });

        /// <summary>
        /// Stage Permanent with no dependencies.
        /// </summary>
        public static readonly FeatureSwitch ForecastingStep = new FeatureSwitch(
            nameof(ForecastingStep),
            FeatureSwitchGroup.V2025_09,
            description:
            "Forecast future values for time series data",
            stage: FeatureSwitchStage.Permanent);

        /// <summary>
        /// Group V2025_10, stage Available.
        /// </summary>
        public static readonly FeatureSwitch LessSqlCasting = new FeatureSwitch(
            nameof(LessSqlCasting),
            FeatureSwitchGroup.V2025_10,
            description:
            "Reduce the amount of SQL casting done in generated queries",
            stage: FeatureSwitchStage.Available);

        /// <summary>
        /// Shares group V2025_10 with the casting switch above; the two are unrelated.
        /// </summary>
        public static readonly FeatureSwitch IncrementalOverrideConditions = new FeatureSwitch(
            nameof(IncrementalOverrideConditions),
            FeatureSwitchGroup.V2025_10,
            description:
            "Allow users to override incremental load logic for calculations.",
            stage: FeatureSwitchStage.Available);

        /// <summary>
        /// Group V2025_11, stage Available.
        /// </summary>
        public static readonly FeatureSwitch TimeKeyImpliesTimeDimension = new FeatureSwitch(
            nameof(TimeKeyImpliesTimeDimension),
            FeatureSwitchGroup.V2025_11,
            description:
            "If the reporting type of the dimension's key attribute is a time subtype, the dimension is a Time dimension.",
            stage: FeatureSwitchStage.Available);

        /// <summary>
        /// A negative switch in V2025_11, applied when views are tested.
        /// </summary>
        public static readonly FeatureSwitch DisableRowGoalOptimizerForViewTest = new FeatureSwitch(
            nameof(DisableRowGoalOptimizerForViewTest),
            FeatureSwitchGroup.V2025_11,
            description:
            "Disable the row goal optimizer when testing warehouse views",
            stage: FeatureSwitchStage.Available);

        /// <summary>
        /// Depends on "Tabular", like the other tabular deployment switches.
        /// </summary>
        public static readonly FeatureSwitch DeployCalculationGroups = new FeatureSwitch(
            nameof(DeployCalculationGroups),
            FeatureSwitchGroup.V2025_12,
            description:
            "Deploy calculation groups to tabular models.",
            stage: FeatureSwitchStage.Available,
            dependsOn: new[] { "Tabular" });

        /// <summary>
        /// Uses target-typed new(...). This builds the same FeatureSwitch as the explicit new
        /// FeatureSwitch(...) form used above.
        /// </summary>
        public static readonly FeatureSwitch EnforceHistoryStepLicensing = new(
            nameof(EnforceHistoryStepLicensing),
            FeatureSwitchGroup.V2025_12,
            description: "When not licensed for history steps, history data is ignored and all input rows are treated as current.",
            stage: FeatureSwitchStage.Available);

        /// <summary>
        /// Its description says only new models are affected. SourceDimensionsV1 stays declared
        /// alongside it as a separate switch.
        /// </summary>
        public static readonly FeatureSwitch SourceDimensionsV2 = new(
            nameof(SourceDimensionsV2),
            FeatureSwitchGroup.V2026_00,
            description:
            "New models have Source Dimension Version set to 2. Version 2 adjusts Dynamics BC source dimension behaviour. No effect on existing models.",
            stage: FeatureSwitchStage.Available);

        /// <summary>
        /// The dependency "Auto source load" is free text with spaces and is repeated verbatim by
        /// AutoByDefault.
        /// </summary>
        public static readonly FeatureSwitch AutoSourceLoad =
            new(
                nameof(AutoSourceLoad),
                FeatureSwitchGroup.V2026_01,
                description: "Enable automatic source load type for pipelines",
                stage: FeatureSwitchStage.Available,
                dependsOn: new[] { "Auto source load" }
            );

        /// <summary>
        /// Group V2026_03, stage Available.
        /// </summary>
        public static readonly FeatureSwitch SkipIncrementalViewTesting = new(
            nameof(SkipIncrementalViewTesting),
            FeatureSwitchGroup.V2026_03,
            description: "Don't test views on incremental processes",
            stage: FeatureSwitchStage.Available);

        /// <summary>
        /// Depends on "Tabular". The description says the ' (base)' suffix goes on the underlying
        /// column, not on the measure.
        /// </summary>
        public static readonly FeatureSwitch MeasuresHaveNamePriorityInTabular = new FeatureSwitch(
            nameof(MeasuresHaveNamePriorityInTabular),
            FeatureSwitchGroup.V2026_03,
            description:
            "Measure names use the column name without the table prefix, and the underlying tabular column gets a ' (base)' suffix",
            stage: FeatureSwitchStage.Available,
            dependsOn: new[] { "Tabular" }
        );

        /// <summary>
        /// A V2026_03 switch that depends on "Tabular"; stage Available.
        /// </summary>
        public static readonly FeatureSwitch DeployAccountMappingToTabular = new FeatureSwitch(
            nameof(DeployAccountMappingToTabular),
            FeatureSwitchGroup.V2026_03,
            description:
            "Allow calculations to be referenced from outside the model and deployed as calculation groups in tabular models.",
            stage: FeatureSwitchStage.Available,
            dependsOn: new[] { "Tabular" });

        /// <summary>
        /// Experimental and Partial, but still depends on "Tabular".
        /// </summary>
        public static readonly FeatureSwitch AddTabularCalculationReferences = new FeatureSwitch(
            nameof(AddTabularCalculationReferences),
            FeatureSwitchGroup.Experimental,
            description:
            "Allow calculations to be manually added as references on the model screen or mapped from the review calculations pane.",
            stage: FeatureSwitchStage.Partial,
            dependsOn: new[] { "Tabular" });

        /// <summary>
        /// Stage Partial with a "Tabular" dependency, in group V2026_03.
        /// </summary>
        public static readonly FeatureSwitch AgnosticModelDeployment =
            new(
                nameof(AgnosticModelDeployment),
                FeatureSwitchGroup.V2026_03,
                description:
                "Enable semantic layer type selection. Allows models to be set as Agnostic for deployment to both tabular and multidimensional servers. Only used for solution authouring at this stage.",
                stage: FeatureSwitchStage.Partial,
                dependsOn: new[] { "Tabular" }
            );

        /// <summary>
        /// Depends on the literal "History step", which contains a space.
        /// </summary>
        public static readonly FeatureSwitch CompactionRetainsFirstRecord = new(
            nameof(CompactionRetainsFirstRecord),
            FeatureSwitchGroup.Experimental,
            description: "Keep the first revision per period of history when using compaction, instead of the last",
            stage: FeatureSwitchStage.Partial,
            dependsOn: new[] { "History step" }
        );

        /// <summary>
        /// Stage Permanent with a "Tabular" dependency.
        /// </summary>
        public static readonly FeatureSwitch TabularRowLevelSecurity =
            new(
                nameof(TabularRowLevelSecurity),
                FeatureSwitchGroup.V2026_03,
                description:
                "Row-level security for tabular models with DAX filter expressions on role permissions and optional Entra ID directory access for role member search",
                stage: FeatureSwitchStage.Permanent,
                dependsOn: new[] { "Tabular" }
            );

        /// <summary>
        /// Experimental and Partial, with no dependencies.
        /// </summary>
        public static readonly FeatureSwitch PartitioningSkipsFutureData = new(
            nameof(PartitioningSkipsFutureData),
            FeatureSwitchGroup.Experimental,
            description:
            "Partitioning will ignore future data, useful if partitioning is failing on the last partition",
            stage: FeatureSwitchStage.Partial
        );

        /// <summary>
        /// Shares "Auto source load" with AutoSourceLoad but uses stage Permanent, while that
        /// switch uses Available.
        /// </summary>
        public static readonly FeatureSwitch AutoByDefault =
            new(
                nameof(AutoByDefault),
                FeatureSwitchGroup.V2026_04,
                description: "Pipelines are created with Auto by default",
                stage: FeatureSwitchStage.Permanent,
                dependsOn: new[] { "Auto source load" }
            );

        /// <summary>
        /// Stage Permanent in group V2026_05.
        /// </summary>
        public static readonly FeatureSwitch InteractiveEntraForAzureWarehouse =
            new(
                nameof(InteractiveEntraForAzureWarehouse),
                FeatureSwitchGroup.V2026_05,
                description: "Allow using interactive Entra ID authentication for BYO Azure SQL warehouses",
                stage: FeatureSwitchStage.Permanent
            );

        /// <summary>
        /// The second V2026_05 switch, also Permanent. It is independent of the interactive sign-in
        /// switch above.
        /// </summary>
        public static readonly FeatureSwitch DefaultDatabaseConnectionForAzureWarehouse =
            new(
                nameof(DefaultDatabaseConnectionForAzureWarehouse),
                FeatureSwitchGroup.V2026_05,
                description:
                "Specify a default database to connect to server only connection, instead of defaulting to the master database",
                stage: FeatureSwitchStage.Permanent
            );
    }
}
