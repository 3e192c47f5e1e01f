/*
 * Lists the cube measure identifiers a measure-group pipeline produces, and their names. Column
 * measures come first, named by the sanitizing generator using the model's bare-display-names
 * setting. DAX measures follow when the PipelineDaxTab switch is on, and the count measure comes
 * last when the pipeline enables it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline;

[InstancePerLifetimeScope(As = new[] { typeof(IPipelineMeasureNamesProvider) })]
public class PipelineMeasureNamesProvider : IPipelineMeasureNamesProvider
{
    readonly ISanitizingCubeIdentifiersGenerator _cubeIdentifiersGenerator;
    readonly ICubeModelIdentifiersGenerator _cubeModelIdentifiersGenerator;
    readonly IReadOnlyModel _model;

    public PipelineMeasureNamesProvider(
        ISanitizingCubeIdentifiersGenerator cubeIdentifiersGenerator,
        ICubeModelIdentifiersGenerator cubeModelIdentifiersGenerator,
        IReadOnlyModel model
    )
    {
        _cubeIdentifiersGenerator = cubeIdentifiersGenerator;
        _cubeModelIdentifiersGenerator = cubeModelIdentifiersGenerator;
        _model = model;
    }

    public IEnumerable<string> MeasureNames(IPipeline pipeline)
    {
        return GetMeasureIdentifiers(pipeline).Select(m => m.Name);
    }

    public IEnumerable<PipelineCubeObjectIdentifier> GetMeasureIdentifiers(IPipeline pipeline)
    {
        // A pipeline that is not a measure group gets an empty list, so no DAX or count measures
        // are listed for it either.
        if (!pipeline.Analytics.MeasureGroupEnabled)
            return Array.Empty<PipelineCubeObjectIdentifier>();

        // Column measure names are generated only when the result is enumerated, and again on each
        // enumeration.
        IEnumerable<PipelineCubeObjectIdentifier> measures = pipeline
            .Measures()
            .Select(m => new PipelineCubeObjectIdentifier(
                _cubeIdentifiersGenerator.GenerateColumnMeasureName(
                    pipeline,
                    m,
                    _model.UseBareDisplayNamesForMeasures()
                ),
                m.Id.Value
            ));

        if (ModellerCoreSwitch.PipelineDaxTab.Enabled)
        {
            // DAX measures keep their stored measure name without sanitizing, and their id value
            // is written as a string.
            measures = measures.Concat(
                pipeline
                    .DaxMeasures()
                    .Select(d => new PipelineCubeObjectIdentifier(
                        d.MeasureName.Value,
                        d.Id.Value.ToString()
                    ))
            );
        }

        var countMeasureName = _cubeIdentifiersGenerator.GenerateCountMeasureName(pipeline.Analytics);

        if (!pipeline.Analytics.CountMeasureEnabled)
            return measures;

        // The count measure takes its id from the cube model identifier generator for the whole
        // pipeline.
        return measures.Append(
            new PipelineCubeObjectIdentifier(
                countMeasureName,
                (string)_cubeModelIdentifiersGenerator.GenerateCountMeasureId(pipeline)
            )
        );
    }
}
