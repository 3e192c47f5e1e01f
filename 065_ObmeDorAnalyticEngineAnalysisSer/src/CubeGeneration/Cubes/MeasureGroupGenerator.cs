/*
 * Builds an Analysis Services measure group from a core cube-model measure group, copying
 * sanitized identifiers and description and adding its measures, one partition, proactive caching,
 * error configuration and translations. Storage mode comes from the cube configuration, while
 * processing mode is always Regular. The dimension list is built from the measure group's pipeline
 * in four steps: degenerate, regular, reference and many-to-many. These are then joined in that
 * order and reduced to one entry per cube dimension id. The class holds no state of its own beyond
 * the injected generators, so calls to Generate do not depend on each other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dimensions;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes;
using ObmeDor.CubeModel;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using MeasureGroup = ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Cubes.MeasureGroup;
using CubeDimension = ObmeDor.CubeModel.CubeDimension;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Cubes;

internal class MeasureGroupGenerator : IMeasureGroupGenerator
{
    private readonly IMeasureGenerator _measureGenerator;
    private readonly IPartitionGenerator _partitionGenerator;
    private readonly IProactiveCachingGenerator _proactiveCachingGenerator;
    private readonly IMeasureGroupDegenerateDimensionGenerator _degenerateDimensionGenerator;
    private readonly IMeasureGroupRegularDimensionGenerator _regularDimensionGenerator;
    private readonly IErrorConfigurationGenerator _errorConfigurationGenerator;
    private readonly ITranslationGenerator _translationGenerator;
    private readonly IAnalysisServicesCubeIdentifiersGenerator _identifiersGenerator;
    private readonly ICubeModelIdentifiersGenerator _cubeModelIdentifiersGenerator;
    private readonly IReportingRelationshipResolver _reportingRelationshipResolver;
    private readonly IMeasureGroupManyToManyDimensionGenerator _manyToManyDimensionGenerator;
    private readonly IMeasureGroupReferenceDimensionGenerator _referenceDimensionGenerator;
    private readonly SmartRelationshipsProvider _smartRelationshipsProvider;

    public MeasureGroupGenerator(IMeasureGenerator measureGenerator, IPartitionGenerator partitionGenerator,
        IProactiveCachingGenerator proactiveCachingGenerator, IMeasureGroupDegenerateDimensionGenerator degenerateDimensionGenerator,
        IMeasureGroupRegularDimensionGenerator regularDimensionGenerator, IErrorConfigurationGenerator errorConfigurationGenerator,
        ITranslationGenerator translationGenerator, IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator,
        ICubeModelIdentifiersGenerator cubeModelIdentifiersGenerator,
        IReportingRelationshipResolver reportingRelationshipResolver, IMeasureGroupManyToManyDimensionGenerator manyToManyDimensionGenerator,
        IMeasureGroupReferenceDimensionGenerator referenceDimensionGenerator, SmartRelationshipsProvider smartRelationshipsProvider)
    {
        _measureGenerator = measureGenerator;
        _partitionGenerator = partitionGenerator;
        _proactiveCachingGenerator = proactiveCachingGenerator;
        _degenerateDimensionGenerator = degenerateDimensionGenerator;
        _regularDimensionGenerator = regularDimensionGenerator;
        _errorConfigurationGenerator = errorConfigurationGenerator;
        _translationGenerator = translationGenerator;
        _identifiersGenerator = identifiersGenerator;
        _cubeModelIdentifiersGenerator = cubeModelIdentifiersGenerator;
        _reportingRelationshipResolver = reportingRelationshipResolver;
        _manyToManyDimensionGenerator = manyToManyDimensionGenerator;
        _referenceDimensionGenerator = referenceDimensionGenerator;
        _smartRelationshipsProvider = smartRelationshipsProvider;
    }

    /// <summary>
    /// Each property of the result is set from one helper or injected generator. Only the
    /// dimensions depend on the pipeline and the cube dimensions passed in.
    /// </summary>
    public MeasureGroup Generate(Core.Analytics.CubeModel.MeasureGroup measureGroup, IReadOnlyList<CubeDimension> cubeDimensions,
        ICubeConfiguration cubeConfiguration)
    {
        var measureGroupPipeline = measureGroup.Pipeline;

        var generatedMeasureGroup = new MeasureGroup();

        generatedMeasureGroup.Id = _identifiersGenerator.SanitizeMeasureGroupId(measureGroup.Id);
        generatedMeasureGroup.Name = _identifiersGenerator.SanitizeMeasureGroupName(measureGroup.Name);
        // A null Description gives a null description here rather than an exception.
        generatedMeasureGroup.Description = measureGroup.Description?.DefaultValue;
        generatedMeasureGroup.Measures = GenerateMeasures(measureGroup);
        generatedMeasureGroup.StorageMode = cubeConfiguration.StorageMode;
        generatedMeasureGroup.ProcessingMode = ProcessingMode.Regular;
        // Exactly one partition is produced per measure group.
        generatedMeasureGroup.Partitions = new[] { _partitionGenerator.Generate(measureGroup, cubeConfiguration) };
        generatedMeasureGroup.ProactiveCaching = _proactiveCachingGenerator.Generate();
        generatedMeasureGroup.Dimensions = GenerateDimensions(measureGroupPipeline, cubeDimensions);
        generatedMeasureGroup.ErrorConfiguration = _errorConfigurationGenerator.Generate();
        generatedMeasureGroup.Translations =
            _translationGenerator.GenerateTranslations(measureGroup.Caption, measureGroup.Description);

        return generatedMeasureGroup;
    }

    private Measure[] GenerateMeasures(Core.Analytics.CubeModel.MeasureGroup measureGroup)
    {
        // Each core measure is either a count or a column measure, and Match sends it to the
        // matching generator. The output keeps the input order of the measures.
        return measureGroup.Measures.Select(m => m.Match(
            count => _measureGenerator.GenerateCountMeasure(count),
            column => _measureGenerator.GenerateColumnMeasure(column)
        )).ToArray();
    }

    /// <summary>
    /// The order of collection matters because FilterDuplicateDimensions keeps the first entry for
    /// each cube dimension id. Degenerate dimensions win over regular ones, regular over reference,
    /// and reference over many-to-many.
    /// </summary>
    private MeasureGroupDimension[] GenerateDimensions(IPipeline pipeline, IReadOnlyList<CubeDimension> cubeDimensions)
    {
        var generatedDimensions = new List<MeasureGroupDimension>();
        generatedDimensions.AddRange(GenerateDegenerateDimensions(pipeline, cubeDimensions));
        generatedDimensions.AddRange(GenerateRegularDimensions(pipeline, cubeDimensions));

        var generatedReferenceDimensions = GenerateReferenceDimensions(pipeline, cubeDimensions);
        // Many-to-many dimensions are derived only from the pipeline's bridges and do not look at
        // the passed cube dimensions.
        var manyToManyDimensions = GenerateManyToManyDimensions(pipeline);

        return FilterDuplicateDimensions(generatedDimensions, generatedReferenceDimensions, manyToManyDimensions).ToArray();
    }

    private IEnumerable<MeasureGroupDimension> GenerateDegenerateDimensions(IPipeline pipeline, IReadOnlyList<CubeDimension> cubeDimensions)
    {
        // When the pipeline's own dimension is disabled, no degenerate dimension is produced and
        // only the other three kinds remain.
        if (pipeline.Analytics.DimensionEnabled)
        {
            var dimensionId = _cubeModelIdentifiersGenerator.GenerateDimensionId(pipeline);
            var defaultCubeDimensionId = _cubeModelIdentifiersGenerator.GenerateCubeDimensionId(pipeline);

            // This query is lazy. It is only enumerated when the caller's AddRange consumes it.
            return cubeDimensions
                .Where(d => d.Dimension.Id == dimensionId) // Degenerate dimensions are default only
                .OrderByDescending(cd => cd.Id == defaultCubeDimensionId) // Select default first
                .Select(cd => _degenerateDimensionGenerator.Generate(cd));
        }

        return Enumerable.Empty<MeasureGroupDimension>();
    }

    private IEnumerable<MeasureGroupDimension> GenerateRegularDimensions(IPipeline pipeline, IReadOnlyList<CubeDimension> cubeDimensions)
    {
        // Relationships from the pipeline to itself are skipped. Each remaining relationship may
        // resolve to zero, one or several reporting relationships, which are flattened into one
        // sequence.
        var resolvedSqlGraphRelationships = pipeline.CubeRelationships()
            .Where(r => !r.IsSelfRelationship(pipeline))
            .SelectMany(r => _reportingRelationshipResolver.Resolve(pipeline, r));
        var resolvedSmartRelationships = _smartRelationshipsProvider.SmartRelationships(pipeline)
            .OfType<SmartRegularRelationship>();

        var generatedRegularRelationships = new List<MeasureGroupDimension>();

        // SQL-graph relationships are added before smart regular relationships, so the first of
        // any pair with the same cube dimension id survives deduplication.
        generatedRegularRelationships.AddRange(resolvedSqlGraphRelationships
            .Select(r => _regularDimensionGenerator.Generate(pipeline, r, cubeDimensions)));
        generatedRegularRelationships.AddRange(resolvedSmartRelationships
            .Select(r => _regularDimensionGenerator.Generate(r, cubeDimensions)));

        // ToArray forces both lazy queries to run here, once, before the result leaves the method.
        return generatedRegularRelationships.ToArray();
    }

    private IEnumerable<MeasureGroupDimension> GenerateManyToManyDimensions(IPipeline pipeline)
    {
        return GetManyToManyDimensionsToGenerate(pipeline)
            .SelectMany(r => _manyToManyDimensionGenerator.Generate(r.measureGroupId, r.cubeDimensionIds));
    }

    /// <summary>
    /// Each many-to-many relationship can carry several bridges, and each bridge becomes one tuple.
    /// For example, two relationships with one and two bridges give three tuples. Each tuple holds
    /// the bridge's measure group id and the cube dimension ids of only its default cube
    /// relationships.
    /// </summary>
    private IEnumerable<(MeasureGroupId measureGroupId, IEnumerable<CubeDimensionId> cubeDimensionIds)> GetManyToManyDimensionsToGenerate(IPipeline pipeline)
    {
        return pipeline.ManyToManyRelationships
            .SelectMany(r => r.Bridge)
            .Select(b => b.Resolve())
            .Select(b => (
                measureGroupId: _cubeModelIdentifiersGenerator.GenerateMeasureGroupId(b),
                cubeDimensionIds: b.CubeRelationships()
                    .Where(c => c.IsDefaultRelationship)
                    .Select(c => _cubeModelIdentifiersGenerator.GenerateCubeDimensionId(c))
            ));
    }

    private IEnumerable<MeasureGroupDimension> GenerateReferenceDimensions(IPipeline pipeline,
        IReadOnlyList<CubeDimension> cubeDimensions)
    {
        // A resolved reference relationship is kept only if both its intermediate and dimension
        // primary keys are not materialized as Lookup. Both keys must also have dimension
        // analytics enabled and not in lite mode. The property pattern fails on a null
        // DimensionAnalytics, so such relationships are dropped.
        var resolvedSqlGraphReferenceRelationships = pipeline.ReferenceRelationships
            .SelectMany(r => _reportingRelationshipResolver.Resolve(pipeline, r))
            .Where(r =>
                r.IntermediateRelationship.PrimaryKey.MaterializationMode != PipelineMaterializationMode.Lookup
                && r.IntermediateRelationship.PrimaryKey.Analytics.DimensionAnalytics is { Enabled: true, LiteMode: false }
                && r.DimensionRelationship.PrimaryKey.MaterializationMode != PipelineMaterializationMode.Lookup
                && r.DimensionRelationship.PrimaryKey.Analytics.DimensionAnalytics is { Enabled: true, LiteMode: false }
            );
        var resolvedSmartRelationships = _smartRelationshipsProvider.SmartRelationships(pipeline)
            .OfType<SmartReferenceRelationship>();

        var generatedReferenceRelationships = new List<MeasureGroupDimension>();

        // SQL-graph reference relationships come before smart reference relationships, which
        // matters for the first-wins deduplication.
        generatedReferenceRelationships.AddRange(resolvedSqlGraphReferenceRelationships.Select(r =>
            _referenceDimensionGenerator.GenerateReferenceDimension(pipeline, r, cubeDimensions)));
        generatedReferenceRelationships.AddRange(resolvedSmartRelationships.Select(r =>
            _referenceDimensionGenerator.GenerateReferenceDimension(r, cubeDimensions)));

        return generatedReferenceRelationships.ToArray();
    }

    /// <summary>
    /// DistinctBy keeps the first dimension seen for each cube dimension id and compares ids
    /// ordinally, ignoring case. For example, a regular "Customer" and a reference "customer"
    /// collapse to the regular one.
    /// </summary>
    private static IEnumerable<MeasureGroupDimension> FilterDuplicateDimensions(IEnumerable<MeasureGroupDimension> measureGroupDimensions,
        IEnumerable<MeasureGroupDimension> referenceDimensions,
        IEnumerable<MeasureGroupDimension> manyToManyDimensions) => measureGroupDimensions
        .Concat(referenceDimensions)
        .Concat(manyToManyDimensions)
        .DistinctBy(d => d.CubeDimensionId, StringComparer.OrdinalIgnoreCase);
}
