/*
 * Builds a model's cube dimensions by picking out its measure-group and dimension pipelines,
 * resolving their regular, reference and smart relationships, and asking the dimension generator
 * for one CubeDimension per source. Dimensions come from three sources in a fixed order: measure
 * groups that are also dimensions, then the resolved relationships, then dimension pipelines that
 * no regular cube relationship points at. The combined list is reduced to one entry per Id, so
 * earlier sources win on duplicates. Tabular models get no cube dimensions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using GarmeFen.Core.Resources.DataSources;
using ObmeDor.CubeModel;
using Pelvazo.Collections;
using Serilog;

namespace ObmeDor.CubeModelBuilders
{
    public class CubeDimensionsProvider : ICubeDimensionsProvider
    {
        private ICubeDimensionGenerator _cubeDimensionGenerator;
        private IReportingRelationshipResolver _reportingRelationshipResolver;
        private SmartRelationshipsProvider _smartRelationshipsProvider;

        public CubeDimensionsProvider(ICubeDimensionGenerator cubeDimensionGenerator, IReportingRelationshipResolver reportingRelationshipResolver, SmartRelationshipsProvider smartRelationshipsProvider)
        {
            _cubeDimensionGenerator = cubeDimensionGenerator;
            _reportingRelationshipResolver = reportingRelationshipResolver;
            _smartRelationshipsProvider = smartRelationshipsProvider;
        }

        public IReadOnlyList<CubeDimension> CubeDimensions(IReadOnlyModel model)
        {
            // Tabular storage has no cube dimensions, so the method returns an empty list before
            // reading any pipeline.
            if (model != null && model.StorageEngine == StorageEngine.Tabular)
            {
                return Array.Empty<CubeDimension>();
            }

            var allMeasureGroups = model.AllPipelines.Where(p => p.Analytics.MeasureGroupEnabled).ToList();
            var dimensions = model.AllPipelines.Where(p => p.Analytics.DimensionEnabled).ToList();

            // One relationship can resolve to several resolved relationships, which SelectMany
            // flattens into one list. This list also decides which dimensions count as referenced
            // in GetStandAloneCubeDimensions.
            var cubeRelationships = allMeasureGroups
                .SelectMany(p => p.CubeRelationships().SelectMany(r => _reportingRelationshipResolver.Resolve(p,r)))
                .ToList();
            // A reference relationship is kept only when both its intermediate and its dimension
            // primary keys are not Lookup-materialized and have dimension analytics enabled
            // outside lite mode; failing either side drops it.
            var referenceRelationships = allMeasureGroups
                .SelectMany(mg => mg.ReferenceRelationships.SelectMany(r => _reportingRelationshipResolver.Resolve(mg, r)))
                .Where(r => r.IntermediateRelationship.PrimaryKey.MaterializationMode != PipelineMaterializationMode.Lookup && r.IntermediateRelationship.PrimaryKey.Analytics.DimensionAnalytics is { Enabled: true, LiteMode: false } && r.DimensionRelationship.PrimaryKey.MaterializationMode != PipelineMaterializationMode.Lookup && r.DimensionRelationship.PrimaryKey.Analytics.DimensionAnalytics is { Enabled: true, LiteMode: false })
                .ToList();
            // Smart relationships are collected from every pipeline, not only measure groups, and
            // are split into regular and reference kinds during generation.
            var smartRelationships = model.AllPipelines.SelectMany(p => _smartRelationshipsProvider.SmartRelationships(p)).ToList();

            Log.Debug("Getting cube dimensions for model: {ModelName}", model.Name.Display.DefaultCultureValue);
            var newCubeRelationships
                = Enumerable.Empty<CubeDimension>()
                    .Concat(GetCubeDimensionsForFactRelationships(model, allMeasureGroups))
                    .Concat(GetCubeDimensionsForRelationships(model, cubeRelationships, referenceRelationships, smartRelationships))
                    .Concat(GetStandAloneCubeDimensions(model, cubeRelationships, dimensions))
                    .ToList();

            // Duplicate Ids are dropped and the first occurrence is kept. For example, if a
            // dimension-enabled measure group with Id 7 appears as a fact dimension and again as a
            // standalone dimension, only the fact version is returned.
            var filteredNewCubeRelationships = newCubeRelationships.DistinctBy(p => p.Id).ToList();

            Log.Debug("Cube dimensions found: {Count}, distinct: {DistinctCount}", newCubeRelationships.Count, filteredNewCubeRelationships.Count);
            return filteredNewCubeRelationships;
        }

        private IEnumerable<CubeDimension> GetCubeDimensionsForFactRelationships(IReadOnlyModel model, IReadOnlyList<IPipeline> measureGroups)
        {
            // A measure group that is itself dimension-enabled gets a dimension generated directly
            // from its pipeline.
            return measureGroups
                .Where(p => p.Analytics.DimensionEnabled)
                .Select(mgd => _cubeDimensionGenerator.Generate(model, mgd));
        }

        private IEnumerable<CubeDimension> GetStandAloneCubeDimensions(IReadOnlyModel model, IReadOnlyList<IResolvedReportingRelationship> cubeRelationships, IReadOnlyList<IPipeline> dimensions)
        {
            // Collects the Ids of the primary-key pipelines targeted by regular cube
            // relationships; reference and smart relationships are not counted here.
            var distinctRelationships = cubeRelationships.Select(r => r.PrimaryKey).NotNull().Distinct();
            var referencedDimensionIds = distinctRelationships.Select(d => d.Id).ToHashSet();
            // Only unreferenced dimension pipelines are generated: with dimensions A and B and one
            // cube relationship to A, only B yields a standalone dimension.
            return dimensions
                .Where(d => !referencedDimensionIds.Contains(d.Id))
                .Select(d => _cubeDimensionGenerator.Generate(model, d));
        }

        /// <summary>
        /// Generation order is regular, smart regular, reference, then smart reference. This order
        /// decides which copy survives the Id de-duplication in CubeDimensions.
        /// </summary>
        private IEnumerable<CubeDimension> GetCubeDimensionsForRelationships(IReadOnlyModel model, IReadOnlyList<IResolvedReportingRelationship> cubeRelationships, IReadOnlyList<ResolvedReferenceRelationship> referenceRelationships, IReadOnlyList<ISmartRelationship> smartRelationships)
        {
            // Cube requires every measure group dimension reference to have a relationship defined.  However,
            // a dimension can be excluded from the cube (liteMode) which
            // results in an invalid model, and would result in a zero dimension
            // regular relationship.  Because of this requirement, need to ignore
            // reference relationships that do not have relationships defined that result in
            // a dimension being created.
            // https://docs.microsoft.com/en-us/analysis-services/multidimensional-models/relationships-between-measure-group-tables-and-dimension-tables-analysis-services?view=asallproducts-allversions#dimension-reference--no-intermediary-table
            return Enumerable.Empty<CubeDimension>()
                .Concat(cubeRelationships.Select(r => _cubeDimensionGenerator.Generate(model, r)))
                .Concat(smartRelationships.OfType<SmartRegularRelationship>().Select(r => _cubeDimensionGenerator.Generate(model, r)))
                .Concat(referenceRelationships.Select(r => _cubeDimensionGenerator.Generate(model, r)))
                .Concat(smartRelationships.OfType<SmartReferenceRelationship>().Select(r => _cubeDimensionGenerator.Generate(model, r)));
        }
    }
}
