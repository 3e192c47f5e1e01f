/*
 * Declares the resources part's feature switches as public static readonly FeatureSwitch
 * instances. Each is built once from four named arguments: a name string, the Experimental group,
 * a sentence-case description and the Experimental stage. Nothing in this class reads a switch's
 * state or links one switch to another, so every switch stands alone. The fields are kept in
 * alphabetical order of name.
 */
using Pelvazo.FeatureSwitching;

namespace GarmeFen.Resources
{
    /// <summary>
    /// The resources part's feature switches, one for each name the code reads (as CoreSwitch is for the
    /// core). Each is off until an override (FeatureSwitchOverrides) turns it on.
    /// </summary>
    public static class ResourceSwitch
    {
        /// <summary>
        /// The FeatureSwitch holds the name string, not the field name, so renaming the field
        /// leaves the string unchanged. Keeping them equal, as every switch here does, means
        /// changing both by hand.
        /// </summary>
        public static readonly FeatureSwitch AccountingFunctions = new FeatureSwitch(
            name: "AccountingFunctions",
            group: FeatureSwitchGroup.Experimental,
            description: "Accounting functions.",
            stage: FeatureSwitchStage.Experimental);

        /// <summary>
        /// Group and stage are both Experimental here, as for every switch in this class. They are
        /// separate arguments, so changing one leaves the other as it is.
        /// </summary>
        public static readonly FeatureSwitch AgnosticMultidimensionalCurrentPeriod = new FeatureSwitch(
            name: "AgnosticMultidimensionalCurrentPeriod",
            group: FeatureSwitchGroup.Experimental,
            description: "Agnostic multidimensional current period.",
            stage: FeatureSwitchStage.Experimental);

        /// <summary>
        /// This is one of five switches whose names mention drill through. Each is its own
        /// instance, so turning this one on does not turn on DrillThroughTimeContextReorder,
        /// ProvideTimeContextOnDrillThrough or the others.
        /// </summary>
        public static readonly FeatureSwitch CellSelectionOverridesFiltersOnDrillThrough = new FeatureSwitch(
            name: "CellSelectionOverridesFiltersOnDrillThrough",
            group: FeatureSwitchGroup.Experimental,
            description: "Cell selection overrides filters on drill through.",
            stage: FeatureSwitchStage.Experimental);

        /// <summary>
        /// Because the arguments are named, these four could be reordered without changing which
        /// value reaches which parameter.
        /// </summary>
        public static readonly FeatureSwitch ConflictingFiltersAfterSlicers = new FeatureSwitch(
            name: "ConflictingFiltersAfterSlicers",
            group: FeatureSwitchGroup.Experimental,
            description: "Conflicting filters after slicers.",
            stage: FeatureSwitchStage.Experimental);

        /// <summary>
        /// The description repeats the name split into words, with a capital only at the start;
        /// every switch here follows this pattern.
        /// </summary>
        public static readonly FeatureSwitch ConsistentMeasureGroupOrder = new FeatureSwitch(
            name: "ConsistentMeasureGroupOrder",
            group: FeatureSwitchGroup.Experimental,
            description: "Consistent measure group order.",
            stage: FeatureSwitchStage.Experimental);

        /// <summary>
        /// The field is readonly, so the reference cannot be reassigned after static
        /// initialization. The single object is shared by every reader.
        /// </summary>
        public static readonly FeatureSwitch CreateLegacyCubeServers = new FeatureSwitch(
            name: "CreateLegacyCubeServers",
            group: FeatureSwitchGroup.Experimental,
            description: "Create legacy cube servers.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch CubeExtensionEditing = new FeatureSwitch(
            name: "CubeExtensionEditing",
            group: FeatureSwitchGroup.Experimental,
            description: "Cube extension editing.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch DashboardZoom = new FeatureSwitch(
            name: "DashboardZoom",
            group: FeatureSwitchGroup.Experimental,
            description: "Dashboard zoom.",
            stage: FeatureSwitchStage.Experimental);

        /// <summary>
        /// Alphabetical order puts this before DrillThroughTimeContextReorder ("Do" sorts before
        /// "Dr"). A new switch goes wherever its name sorts.
        /// </summary>
        public static readonly FeatureSwitch DoNotSnapshotTimeContextOutsideOfSpecifiedDrillThroughOverride = new FeatureSwitch(
            name: "DoNotSnapshotTimeContextOutsideOfSpecifiedDrillThroughOverride",
            group: FeatureSwitchGroup.Experimental,
            description: "Do not snapshot time context outside of specified drill through override.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch DrillThroughTimeContextReorder = new FeatureSwitch(
            name: "DrillThroughTimeContextReorder",
            group: FeatureSwitchGroup.Experimental,
            description: "Drill through time context reorder.",
            stage: FeatureSwitchStage.Experimental);

        /// <summary>
        /// FactDimensionDetailOptimization and MemberFunctionSliceOptimization are both named as
        /// optimizations and declared alike; neither refers to the other.
        /// </summary>
        public static readonly FeatureSwitch FactDimensionDetailOptimization = new FeatureSwitch(
            name: "FactDimensionDetailOptimization",
            group: FeatureSwitchGroup.Experimental,
            description: "Fact dimension detail optimization.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch FunctionEditing = new FeatureSwitch(
            name: "FunctionEditing",
            group: FeatureSwitchGroup.Experimental,
            description: "Function editing.",
            stage: FeatureSwitchStage.Experimental);

        /// <summary>
        /// This is one of three switches whose names mention current period, alongside
        /// AgnosticMultidimensionalCurrentPeriod and
        /// ResolveMultiCalendarCurrentPeriodFromCubeModel. They are separate instances with no link
        /// in this class.
        /// </summary>
        public static readonly FeatureSwitch InlineCurrentPeriodUniqueName = new FeatureSwitch(
            name: "InlineCurrentPeriodUniqueName",
            group: FeatureSwitchGroup.Experimental,
            description: "Inline current period unique name.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch MeasureContextFromPrecedingSlicers = new FeatureSwitch(
            name: "MeasureContextFromPrecedingSlicers",
            group: FeatureSwitchGroup.Experimental,
            description: "Measure context from preceding slicers.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch MemberFunctionSliceOptimization = new FeatureSwitch(
            name: "MemberFunctionSliceOptimization",
            group: FeatureSwitchGroup.Experimental,
            description: "Member function slice optimization.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch NewDashboards = new FeatureSwitch(
            name: "NewDashboards",
            group: FeatureSwitchGroup.Experimental,
            description: "New dashboards.",
            stage: FeatureSwitchStage.Experimental);

        /// <summary>
        /// NewQueryValidator, TopDownQueryValidation and ValidateAfterDimensionalityCalculation all
        /// name validation. Each is declared independently here, and this class sets no rule on how
        /// they combine.
        /// </summary>
        public static readonly FeatureSwitch NewQueryValidator = new FeatureSwitch(
            name: "NewQueryValidator",
            group: FeatureSwitchGroup.Experimental,
            description: "New query validator.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch NoDrillThroughTimeContextFilters = new FeatureSwitch(
            name: "NoDrillThroughTimeContextFilters",
            group: FeatureSwitchGroup.Experimental,
            description: "No drill through time context filters.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch ProvideTimeContextOnDrillThrough = new FeatureSwitch(
            name: "ProvideTimeContextOnDrillThrough",
            group: FeatureSwitchGroup.Experimental,
            description: "Provide time context on drill through.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch PublicationRulesUniversalDateFormatting = new FeatureSwitch(
            name: "PublicationRulesUniversalDateFormatting",
            group: FeatureSwitchGroup.Experimental,
            description: "Publication rules universal date formatting.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch ResolveMultiCalendarCurrentPeriodFromCubeModel = new FeatureSwitch(
            name: "ResolveMultiCalendarCurrentPeriodFromCubeModel",
            group: FeatureSwitchGroup.Experimental,
            description: "Resolve multi calendar current period from cube model.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch SharedCalcMemberUniqueNames = new FeatureSwitch(
            name: "SharedCalcMemberUniqueNames",
            group: FeatureSwitchGroup.Experimental,
            description: "Shared calc member unique names.",
            stage: FeatureSwitchStage.Experimental);

        /// <summary>
        /// Like every switch here, this initializer runs when the class's static fields are
        /// initialized, in the order written. The object therefore exists before any field of the
        /// class is read.
        /// </summary>
        public static readonly FeatureSwitch ShowFolderResourceHistory = new FeatureSwitch(
            name: "ShowFolderResourceHistory",
            group: FeatureSwitchGroup.Experimental,
            description: "Show folder resource history.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch SignFlipping = new FeatureSwitch(
            name: "SignFlipping",
            group: FeatureSwitchGroup.Experimental,
            description: "Sign flipping.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch SimpleDefaultTimeHierarchy = new FeatureSwitch(
            name: "SimpleDefaultTimeHierarchy",
            group: FeatureSwitchGroup.Experimental,
            description: "Simple default time hierarchy.",
            stage: FeatureSwitchStage.Experimental);

        /// <summary>
        /// Both this name and PublicationRulesUniversalDateFormatting mention publication rules,
        /// but they are separate switches with no tie in this class.
        /// </summary>
        public static readonly FeatureSwitch SlackPublicationRule = new FeatureSwitch(
            name: "SlackPublicationRule",
            group: FeatureSwitchGroup.Experimental,
            description: "Slack publication rule.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch SlicerFilterGranularityAdjustment = new FeatureSwitch(
            name: "SlicerFilterGranularityAdjustment",
            group: FeatureSwitchGroup.Experimental,
            description: "Slicer filter granularity adjustment.",
            stage: FeatureSwitchStage.Experimental);

        /// <summary>
        /// Five switch names here mention slicers: ConflictingFiltersAfterSlicers,
        /// MeasureContextFromPrecedingSlicers, SlicerFilterGranularityAdjustment,
        /// TimeContextSlicerUnaffectedByFilters and this one. Nothing here orders or combines them.
        /// </summary>
        public static readonly FeatureSwitch SwapCellSetFiltersAndSlicers = new FeatureSwitch(
            name: "SwapCellSetFiltersAndSlicers",
            group: FeatureSwitchGroup.Experimental,
            description: "Swap cell set filters and slicers.",
            stage: FeatureSwitchStage.Experimental);

        /// <summary>
        /// Four names mention functions: AccountingFunctions, FunctionEditing,
        /// MemberFunctionSliceOptimization and this one. This class sets no rule between them.
        /// </summary>
        public static readonly FeatureSwitch SystemFunctionsOnly = new FeatureSwitch(
            name: "SystemFunctionsOnly",
            group: FeatureSwitchGroup.Experimental,
            description: "System functions only.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch ThemeView = new FeatureSwitch(
            name: "ThemeView",
            group: FeatureSwitchGroup.Experimental,
            description: "Theme view.",
            stage: FeatureSwitchStage.Experimental);

        /// <summary>
        /// This name mentions both time context and slicers, so it belongs to both of those name
        /// groups. This class gives it no extra tie to either.
        /// </summary>
        public static readonly FeatureSwitch TimeContextSlicerUnaffectedByFilters = new FeatureSwitch(
            name: "TimeContextSlicerUnaffectedByFilters",
            group: FeatureSwitchGroup.Experimental,
            description: "Time context slicer unaffected by filters.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch TopDownQueryValidation = new FeatureSwitch(
            name: "TopDownQueryValidation",
            group: FeatureSwitchGroup.Experimental,
            description: "Top down query validation.",
            stage: FeatureSwitchStage.Experimental);

        public static readonly FeatureSwitch ValidateAfterDimensionalityCalculation = new FeatureSwitch(
            name: "ValidateAfterDimensionalityCalculation",
            group: FeatureSwitchGroup.Experimental,
            description: "Validate after dimensionality calculation.",
            stage: FeatureSwitchStage.Experimental);

        /// <summary>
        /// This switch is last in alphabetical order. A switch added later must still go where its
        /// name sorts and must use the same four named arguments.
        /// </summary>
        public static readonly FeatureSwitch WaterfallCharts = new FeatureSwitch(
            name: "WaterfallCharts",
            group: FeatureSwitchGroup.Experimental,
            description: "Waterfall charts.",
            stage: FeatureSwitchStage.Experimental);
    }
}
