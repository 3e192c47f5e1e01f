/*
 * Turns one warehouse transform settings object into the sequence of transforms that implement it,
 * choosing by the settings' kind through Match. Most kinds yield a single transform created lazily
 * through Defer. History snapshotting, lookup and SQL statement settings are first hydrated using
 * the pipeline reference, relationship and parent-pipeline helpers, and then their transforms are
 * built. Nothing is created or hydrated until the returned sequence is enumerated, and each new
 * enumeration repeats that work. The builder is a single instance whose only state is its injected
 * collaborators.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Licensing;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.DomainModel.Pipelines.Transforms;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Classification;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    /// <summary>
    /// Builds different transforms associated with different kinds of settings
    /// being used to construct data warehouses tables.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ITransformsBuilder) })]
    public class TransformsBuilder : ITransformsBuilder
    {
        // Handed to every LookupTransform built here; all lookups share it because the builder is
        // a single instance.
        private readonly ILookupQueryBuilder lookupQueryBuilder;
        private readonly ICalculationTransformBuilder calculationTransformBuilder;
        private readonly IUnionTransformBuilder unionTransformBuilder;
        // Only history snapshotting, SQL statement and lookup settings pass through one of the
        // three hydraters below before their transforms are built.
        private readonly IHistorySnapshottingSettingsHydrater historySnapshottingSettingsHydrater;
        private readonly ISqlStatementSettingsHydrater sqlStatementSettingsHydrater;
        private readonly ILookupTransformSettingsHydrater lookupTransformSettingsHydrater;
        // Rest transforms receive this provider twice: once inside their RestSchemaTransform and
        // once directly.
        private readonly IRestSchemaProvider restSchemaProvider;
        // Passed to the filter, unpivot and classification transforms.
        private readonly IInvariantStringToDataTypeConverter invariantStringConverter;
        private readonly IHistoryStepProvider historyStepProvider;
        // Only HistoryTransform receives this, together with the history step provider.
        private readonly ILicensedFeaturesProvider licensedFeaturesProvider;

        public TransformsBuilder(ILookupQueryBuilder lookupQueryBuilder, ICalculationTransformBuilder calculationTransformBuilder, IUnionTransformBuilder unionTransformBuilder, IHistorySnapshottingSettingsHydrater historySnapshottingSettingsHydrater, ISqlStatementSettingsHydrater sqlStatementSettingsHydrater, ILookupTransformSettingsHydrater lookupTransformSettingsHydrater, IRestSchemaProvider restSchemaProvider, IInvariantStringToDataTypeConverter invariantStringConverter, IHistoryStepProvider historyStepProvider, ILicensedFeaturesProvider licensedFeaturesProvider)
        {
            this.lookupQueryBuilder = lookupQueryBuilder;
            this.calculationTransformBuilder = calculationTransformBuilder;
            this.unionTransformBuilder = unionTransformBuilder;
            this.historySnapshottingSettingsHydrater = historySnapshottingSettingsHydrater;
            this.sqlStatementSettingsHydrater = sqlStatementSettingsHydrater;
            this.lookupTransformSettingsHydrater = lookupTransformSettingsHydrater;
            this.restSchemaProvider = restSchemaProvider;
            this.invariantStringConverter = invariantStringConverter;
            this.historyStepProvider = historyStepProvider;
            this.licensedFeaturesProvider = licensedFeaturesProvider;
        }

        // The parameters after settings are used only by the branches that need them; for example,
        // outputStepTemplateReferenceHydrater reaches only common output settings, and
        // relationshipProviderReference only snapshotting and lookup.
        public IEnumerable<ITransform> BuildTransforms(IWarehouseTransformSettings settings, IPipelineReferenceFactory pipelineReferenceFactory, 
                                                       ICommonOutputStepTemplateReferenceHydrater outputStepTemplateReferenceHydrater, 
                                                       IRelationshipProviderReference relationshipProviderReference, IIsParentPipelineJudge isParentPipelineJudge)
        {
            // Match takes one lambda per settings kind and returns the sequence from the branch
            // that fits. Every branch yields one transform except SQL statement settings, which
            // yield two.
            return settings.Match(
                aggregateSettings                          => Defer(() => new AggregateTransform(aggregateSettings)),
                columnMappingTransformSettings             => Defer(() => new ColumnMappingTransform(columnMappingTransformSettings)),
                filterSettings                             => Defer(() => new FilterTransform(filterSettings, invariantStringConverter)),
                historySettings                            => Defer(() => new HistoryTransform(historySettings, historyStepProvider, licensedFeaturesProvider)),
                calculationTransformSettings               => Defer(() => calculationTransformBuilder.BuildCalculationTransform(calculationTransformSettings, pipelineReferenceFactory)),
                historyCompensatingSettings                => Defer(() => new HistoryCompensatingTransform(historyCompensatingSettings)),
                historyScdSettings                         => Defer(() => new HistoryScdTransform(historyScdSettings)),
                historySnapshottingSettings                => BuildHistorySnapshottingTransforms(historySnapshottingSettings, relationshipProviderReference, isParentPipelineJudge, pipelineReferenceFactory),
                lookupTransformSettings                    => BuildLookupTransforms(lookupTransformSettings, relationshipProviderReference, isParentPipelineJudge, pipelineReferenceFactory),
                sqlStatementSettings                       => BuildSqlTransforms(sqlStatementSettings, pipelineReferenceFactory),
                unionSettings                              => Defer(() => unionTransformBuilder.BuildUnionTransform(unionSettings, pipelineReferenceFactory)),
                unmapTransformSettings                     => Defer(() => new UnmapTransform(unmapTransformSettings)),
                unpivotSettings                            => Defer(() => new UnpivotTransform(unpivotSettings, invariantStringConverter)),
                commonOutputTransformSettings              => Defer(() => new CommonOutputTransform(new CommonOutputSchemaTransform(commonOutputTransformSettings, outputStepTemplateReferenceHydrater))),
                classificationSettings                     => Defer(() => new ClassificationTransform(classificationSettings, invariantStringConverter)),
                restSettings                               => Defer(() => new RestTransform(restSettings, new RestSchemaTransform(restSettings, restSchemaProvider), restSchemaProvider)), 
                forecastingSettings                        => Defer(() => new ForecastingTransform(forecastingSettings))                
            );
        }

        // Wraps a factory in a one-item iterator, so the factory runs only when the sequence is
        // enumerated, which keeps these branches as lazy as the iterator builders below.
        // Enumerating twice calls createTransform twice.
        private static IEnumerable<ITransform> Defer(Func<ITransform> createTransform)
        {
            yield return createTransform();
        }

        // Hydration is inside the iterator, so it runs when the sequence is enumerated, not when
        // BuildTransforms returns.
        private IEnumerable<ITransform> BuildHistorySnapshottingTransforms(HistorySnapshottingSettings historySnapshottingSettings, IRelationshipProviderReference relationshipProviderReference,
                                                                           IIsParentPipelineJudge isParentPipelineJudge, IPipelineReferenceFactory pipelineReferenceFactory)
        {
            var hydratedHistorySnapshottingSettings = historySnapshottingSettingsHydrater.Hydrate(historySnapshottingSettings, relationshipProviderReference, isParentPipelineJudge, pipelineReferenceFactory);
            // The schema transform receives the original, unhydrated settings, while the main
            // transform receives the hydrated ones.
            yield return new HistorySnapshottingTransform(hydratedHistorySnapshottingSettings, new HistorySnapshottingSchemaTransform(historySnapshottingSettings));
        }

        private IEnumerable<ITransform> BuildLookupTransforms(LookupTransformSettings lookupTransformSettings, IRelationshipProviderReference relationshipProviderReference,
                                                              IIsParentPipelineJudge isParentPipelineJudge, IPipelineReferenceFactory pipelineReferenceFactory)
        {
            var hydratedLookupTransformSettings = lookupTransformSettingsHydrater.Hydrate(lookupTransformSettings, relationshipProviderReference, isParentPipelineJudge, pipelineReferenceFactory);
            // As with snapshotting, LookupSchemaTransform is built from the unhydrated settings,
            // and the shared lookup query builder goes to the main transform.
            yield return new LookupTransform(lookupQueryBuilder, hydratedLookupTransformSettings, new LookupSchemaTransform(lookupTransformSettings));
        }

        // Yields the SQL transform and then a column mapping over the same settings, so consumers
        // see both, in that order.
        private IEnumerable<ITransform> BuildSqlTransforms(SqlStatementSettings sqlStatementSettings, IPipelineReferenceFactory pipelineReferenceFactory)
        {
            var hydratedSqlStatementSettings = sqlStatementSettingsHydrater.Hydrate(sqlStatementSettings, pipelineReferenceFactory);
            yield return new SqlTransform(hydratedSqlStatementSettings, new SqlSchemaTransform(sqlStatementSettings));
            // Built from the original SqlStatementSettings rather than the hydrated copy.
            yield return new ColumnMappingTransform(sqlStatementSettings);
        }
    }
}
