/*
 * Serves the model's cube dimensions, either in full or filtered to the dimensions of given
 * pipelines. The dimensions are computed once on first use and then shared. Filtering maps each
 * pipeline to a dimension ID through the identifiers generator and keeps the dimensions whose ID
 * falls in that set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.CubeModel;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.Analytics.CubeModel
{
    public class ModelCubeDimensionsProvider : IModelCubeDimensionsProvider
    {
        readonly ICubeModelIdentifiersGenerator _identifiersGenerator;
        readonly Lazy<IReadOnlyList<CubeDimension>> _cubeDimensions;

        public ModelCubeDimensionsProvider(
            IReadOnlyModel model,
            ICubeDimensionsProvider cubeDimensionsProvider,
            ICubeModelIdentifiersGenerator identifiersGenerator)
        {
            _identifiersGenerator = identifiersGenerator;
            // Compute cube dimensions lazily on first access rather than eagerly in the constructor.
            _cubeDimensions = new Lazy<IReadOnlyList<CubeDimension>>(
                () => cubeDimensionsProvider.CubeDimensions(model));
        }

        public IReadOnlyList<CubeDimension> AllCubeDimensions()
        {
            return _cubeDimensions.Value;
        }

        public IReadOnlyList<CubeDimension> CubeDimensionsForPipelines(IReadOnlyList<IPipeline> pipelines)
        {
            var referablePipelineIds = pipelines
                .Select(_identifiersGenerator.GenerateDimensionId)
                .ToHashSet();

            return _cubeDimensions.Value
                     .Where(d => referablePipelineIds.Contains(d.Dimension.Id))
                     .ToList();
        }
    }
}
