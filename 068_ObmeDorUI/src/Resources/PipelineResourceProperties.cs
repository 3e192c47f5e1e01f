/*
 * Builds a flat snapshot of a pipeline's state for the modeller, and defines the small info types
 * that the snapshot holds. UpdateFromData is the single entry point. It copies analytics flags and
 * the warehouse table name, then derives relationships, loader details, the history-step flag,
 * deduplicated dependencies, picklist kind and unified-layer template from the pipeline and the
 * supplied providers. Maybe-typed properties are skipped by XML serialization and written through
 * nullable shadow properties instead. Errors while judging custom source filters are logged and
 * treated as false, so the rest of the snapshot is still filled.
 */
namespace ObmeDor.UI.Resources
{
    using System;
    using System.Linq;
    using Pelvazo.Collections;
    using GarmeFen.Core.Persistence;
    using ObmeDor.Core.DomainModel;
    using ObmeDor.Core.DomainModel.Pipelines;
    using ObmeDor.Core.DomainModel.Pipelines.Loaders;
    using ObmeDor.Core.DomainModel.Pipelines.Picklists;
    using Serilog;
    using Pelvazo.Attributes;
    using ObmeDor.Core.DomainModel.Pipelines.Steps;
    using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
    using Pelvazo.Primitives;
    using Pelvazo.Exceptions;

    public class PipelineResourceProperties: IModellerResourceProperties
    {
        public Guid PipelineId { get; set; }

        /// <summary>
        /// Exposes PipelineId under the interface's generic id name; the two are always equal.
        /// </summary>
        public Guid DomainId => PipelineId;

        public RelationshipInfo[] Relationships { get; set; }

        public bool DimensionAnalyticsEnabled { get; set; }

        public bool DimensionAnalyticsLiteMode { get; set; }

        public bool ChangeTracking { get; set; }

        public bool MeasureGroupAnalyticsEnabled { get; set; }

        public bool HasHistoryStep { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public Maybe<PicklistInfo> PicklistInfo { get; set; }

        public LoaderInfo LoaderInfo { get; set; }

        public string WarehouseTableName { get; set; }

        public DependencyInfo[] PipelineDependencies { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public Maybe<UnifiedLayerInfo> UnifiedLayerInfo { get; set; }

        [CanBeNull]
        [System.Xml.Serialization.XmlElement]
        public PicklistInfo SerializedPicklistInfo
        {
            [ForXmlSerializationOnly]
            get => PicklistInfo.OrNull();
            [ForXmlSerializationOnly]
            set => PicklistInfo = MaybeEx.Maybe(value);
        }

        [CanBeNull]
        [System.Xml.Serialization.XmlElement(nameof(UnifiedLayerInfo))]
        public UnifiedLayerInfo SerializedUnifiedLayerInfoInfo
        {
            [ForXmlSerializationOnly]
            get => UnifiedLayerInfo.OrNull();
            [ForXmlSerializationOnly]
            set => UnifiedLayerInfo = MaybeEx.Maybe(value);
        }

        /// <summary>
        /// Relationships without a primary key reference are dropped. A relationship's name is its
        /// default-culture value and may be null.
        /// </summary>
        private void SetRelationshipsFromPipeline(System.Collections.Generic.IEnumerable<ICubeRelationshipState> relationships)
        {
            Relationships = relationships.Where(r => r.PrimaryKeyReferenceState != null).Select(cr => 
                new RelationshipInfo {PkPipelineId = (Guid)cr.PrimaryKeyReferenceState?.Id, PkPipelineName = cr.PrimaryKeyReferenceState?.Name, 
                    Id = (Guid) cr.Id, Name = cr.Name?.DefaultCultureValue} 
            ).ToArray();
        }

        /// <summary>
        /// Every property is overwritten on each call, so the instance reflects only the most
        /// recently passed pipeline.
        /// </summary>
        public void UpdateFromData(IPipeline pipeline, IPipelineDependenciesProvider pipelineDependenciesProvider, ILoaderHasCustomSourceFiltersJudge hasCustomSourceFiltersJudge,
            IPipelineReferenceFactory pipelineReferenceFactory, ICommonOutputStepProvider commonOutputStepProvider, ILogger logger,
            ICommonOutputStepTemplateReferenceHydrater commonOutputStepTemplateReferenceHydrater)
        {
            var pipelineData = pipeline.State;

            SetRelationshipsFromPipeline(pipelineData.CubeRelationshipsState.CubeRelationshipStates);

            PipelineId = (Guid) pipelineData.Id;
            DimensionAnalyticsEnabled = pipelineData.Analytics.DimensionEnabled;
            DimensionAnalyticsLiteMode = pipelineData.Analytics.DimensionAnalytics.LiteMode;
            // True only for the TrackChanges materialization mode; every other mode gives false.
            ChangeTracking = pipelineData.MaterializationMode == PipelineMaterializationMode.TrackChanges;
            MeasureGroupAnalyticsEnabled = pipelineData.Analytics.MeasureGroupEnabled;
            LoaderInfo = GetLoaderSourceInfo(pipelineData.Loader, hasCustomSourceFiltersJudge, logger);
            // True if at least one step matches the history case in IsHistoryStep.
            HasHistoryStep = pipelineData.Steps.Any(IsHistoryStep);
            WarehouseTableName = pipeline.DerivedPipelineName.Database;
            SetDependencies(pipelineData, pipelineDependenciesProvider, pipelineReferenceFactory, commonOutputStepTemplateReferenceHydrater);

            // Picklist info is set only when picklists are enabled and the primary key type maps
            // to a kind. Example: enabled, but a key column of an unsupported type gives a null
            // kind, so no picklist info is stored.
            PicklistInfo = pipeline.PicklistConfiguration.Enabled && PicklistKind(pipeline) is {} picklist
                ? new PicklistInfo {Kind = picklist}
                : null;
            // Each missing link yields an empty result: no common output step, or a step whose
            // settings have no template.
            UnifiedLayerInfo = commonOutputStepProvider.GetCommonOutputStep(pipeline)
                .SelectMaybe(s => s.CommonOutputTransformSettings.Template)
                .Select(s => new UnifiedLayerInfo {ResourceId = s.ResourceId, Name = s.Name.Value});
        }

        /// <summary>
        /// Returns null when the pipeline has no primary key reference or it does not resolve
        /// against the schema. Integer-backed enum value types map to Integer, string-backed ones
        /// to String, and anything else to null.
        /// </summary>
        private static PicklistKind? PicklistKind(IPipeline pipeline) =>
            pipeline.Analytics.PrimaryKeyColumnReference?
                .Resolve(pipeline.Schema)?
                .DataType
                .MatchSupportedEnumValueTypes(
                    _ => GarmeFen.Core.Persistence.PicklistKind.Integer,
                    _ => GarmeFen.Core.Persistence.PicklistKind.String,
                    () => (GarmeFen.Core.Persistence.PicklistKind?) null);

        /// <summary>
        /// Only the eighth case handler returns true; the remaining cases are passed as default and
        /// the final handler returns false.
        /// </summary>
        private static bool IsHistoryStep(IStepState step) =>
            step.MatchSpecific(
                default,
                default,
                default,
                default,
                default,
                default,
                default,
                _ => true,
                default,
                default,
                default,
                default,
                _ => false);

        private void SetDependencies(IPipelineState pipeline, IPipelineDependenciesProvider pipelineDependenciesProvider, IPipelineReferenceFactory pipelineReferenceFactory,
            ICommonOutputStepTemplateReferenceHydrater commonOutputStepTemplateReferenceHydrater)
        {
            // Deduplicates on the pair of resource id and name, so the same resource listed under
            // two different names stays as two entries.
            PipelineDependencies = pipelineDependenciesProvider
                .Dependencies(pipeline, pipelineReferenceFactory, commonOutputStepTemplateReferenceHydrater)
                .Select(p => new DependencyInfo {ResourceId = p.ResourceId, Name = p.Name})
                .DistinctBy(di => $"{di.ResourceId}|{di.Name}")
                .ToArray();
        }

        private static LoaderInfo GetLoaderSourceInfo(ILoaderState loader, ILoaderHasCustomSourceFiltersJudge hasCustomSourceFiltersJudge,
            ILogger logger)
        {
            // One info subtype is produced per loader kind. Data-entry and warehouse-query loaders
            // carry no details.
            return loader.Match<LoaderInfo>(
                dataSourceTableLoader => new FromDataSourceTableLoaderInfo
                {
                    DataSourceId = dataSourceTableLoader.DataSource.Id, 
                    DataSourceName = dataSourceTableLoader.DataSource.Name, 
                    EncodedTableId = dataSourceTableLoader.PrimarySourceTable?.EncodedId,
                    IncludeTablesFromAdditionalDataSources = dataSourceTableLoader.IncludeTablesFromAdditionalDataSources,
                    EncodedAdditionalSourceTablesExplicitTableSelection =
                        dataSourceTableLoader.AdditionalSourceTables.ExplicitTableSelection.Select(id => id.EncodedId).ToArray(),
                    AdditionalSourceTablesAllOtherTablesSelected = dataSourceTableLoader.AdditionalSourceTables.AllOtherTablesSelected,
                    HasCustomSourceFilters = GetHasCustomSourceFiltersSafe(dataSourceTableLoader, hasCustomSourceFiltersJudge, logger),
                    HasGlobalDateFilterEnabled = dataSourceTableLoader.GlobalDateFilterSettings.IsEnabled
                },
                dataSourceQueryLoader => new FromDataSourceQueryLoaderInfo
                {
                    DataSourceId = dataSourceQueryLoader.DataSource.Id,
                    DataSourceName = dataSourceQueryLoader.DataSource.Name,
                    HasCustomSourceFilters = GetHasCustomSourceFiltersSafe(dataSourceQueryLoader, hasCustomSourceFiltersJudge, logger),
                    HasGlobalDateFilterEnabled = dataSourceQueryLoader.GlobalDateFilterSettings.IsEnabled
                },
                dateSettingsLoader => new FromDateSettingsLoaderInfo
                {
                    HasGlobalDateFilterEnabled = dateSettingsLoader.GlobalDateFilterSettings.Enabled
                },
                _ => new FromDataEntryLoaderInfo(),
                pipelineLoader =>
                {
                    var fromPipelineLoaderInfo = new FromPipelineLoaderInfo();
                    // Without a source pipeline reference, SourcePipeline is left unset.
                    if (pipelineLoader.SourcePipelineReference != null)
                    {
                        fromPipelineLoaderInfo.SourcePipeline = new DependencyInfo
                        {
                            ResourceId = pipelineLoader.SourcePipelineReference.ResourceId,
                            Name = pipelineLoader.SourcePipelineReference.Name
                        };
                    }
                    
                    return fromPipelineLoaderInfo;
                },
                _ => new FromWarehouseQueryLoaderInfo()
            );
        }

        /// <summary>
        /// A failing judge is logged as a warning and reported as false, so one bad loader does not
        /// abort UpdateFromData. Exceptions for which AlwaysThrow is true still propagate.
        /// </summary>
        private static bool GetHasCustomSourceFiltersSafe(ILoaderState loader, ILoaderHasCustomSourceFiltersJudge hasCustomSourceFiltersJudge, ILogger logger)
        {
            try
            {
                return hasCustomSourceFiltersJudge.HasCustomSourceFilters(loader);
            }
            catch (Exception ex) when (!ex.AlwaysThrow())
            {
                logger.Warning(ex, "An error occurred when determining whether a pipeline has custom filters");
                return false;
            }
        }
    }

    /// <summary>
    /// Holds the template resource id and name taken from a pipeline's common output step.
    /// </summary>
    [UsedInTypeScript]
    public class UnifiedLayerInfo
    {
        public Guid ResourceId { get; set; }
        public string? Name { get; set; }
    }

    [UsedInTypeScript]
    public class PicklistInfo
    {
        public PicklistKind Kind { get; set; }
    }

    /// <summary>
    /// Identifies a relationship and the pipeline that holds its primary key, as built in
    /// SetRelationshipsFromPipeline.
    /// </summary>
    [UsedInTypeScript]
    public class RelationshipInfo
    {
        public Guid PkPipelineId { get; set; }
        public string? PkPipelineName { get; set; }
        public Guid Id { get; set; }
        public string? Name { get; set; }
    }

    /// <summary>
    /// One pipeline dependency, or the source pipeline of a pipeline loader.
    /// </summary>
    public class DependencyInfo
    {
        public Guid ResourceId { get; set; }
        public string? Name { get; set; }
    }
}
