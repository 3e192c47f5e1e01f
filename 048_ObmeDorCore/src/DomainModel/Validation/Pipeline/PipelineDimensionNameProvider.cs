/*
 * Lists the cube dimension identifiers a pipeline produces, and their names. DimensionNames only
 * projects the names out of GetDimensionIdentifiers, and the class is registered once per Autofac
 * lifetime scope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline;

[InstancePerLifetimeScope(As = new[] { typeof(IPipelineDimensionNameProvider) })]
public class PipelineDimensionNameProvider : IPipelineDimensionNameProvider
{
    readonly ICubeIdentifiersGenerator _cubeIdentifiersGenerator;
    readonly IModelCubeDimensionsProvider _cubeDimensionsProvider;

    public PipelineDimensionNameProvider(
        ICubeIdentifiersGenerator cubeIdentifiersGenerator,
        IModelCubeDimensionsProvider cubeDimensionsProvider
    )
    {
        _cubeIdentifiersGenerator = cubeIdentifiersGenerator;
        _cubeDimensionsProvider = cubeDimensionsProvider;
    }

    public IEnumerable<string> DimensionNames(IPipeline pipeline)
    {
        return GetDimensionIdentifiers(pipeline).Select(d => d.Name);
    }

    public IEnumerable<PipelineCubeObjectIdentifier> GetDimensionIdentifiers(IPipeline pipeline)
    {
        // A pipeline that is not a dimension gets an empty list without either provider being
        // called.
        if (!pipeline.Analytics.DimensionEnabled)
            return Array.Empty<PipelineCubeObjectIdentifier>();

        // Each cube dimension is paired as its sanitized name with its id as a string. DistinctBy
        // keeps the first entry per sanitized name, so two dimensions whose names sanitize to the
        // same text collapse into one.
        return _cubeDimensionsProvider
            .CubeDimensionsForPipelines(pipeline.ToEnumerable())
            .Select(d => new PipelineCubeObjectIdentifier(
                _cubeIdentifiersGenerator.SanitizeCubeDimensionName(d.Name),
                (string)d.Id
            ))
            .DistinctBy(d => d.Name);
    }
}
