/*
 * Warns when a pipeline that is published as a cube dimension is not tied to any measure group.
 * Validate checks only dimension-enabled pipelines. It then tries three tests in order and stops
 * at the first true one: the pipeline is itself a measure group, a measure-group pipeline's
 * relationship resolves to it, or a smart relationship from any pipeline points at it.
 */
using System;
using System.Linq;
using Serilog;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using ObmeDor.Core.Cube;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline;

internal class DimensionIsRelatedToValidationRule : IValidationRule
{
    SmartRelationshipsProvider _smartRelationshipsProvider;
    ILogger _logger;

    public DimensionIsRelatedToValidationRule(
        IValidationContext validationContext,
        SmartRelationshipsProvider smartRelationshipsProvider,
        ILogger logger
    )
    {
        _smartRelationshipsProvider = smartRelationshipsProvider;
        _logger = logger;
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.DimensionNotRelatedTo;
    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Warning;
    /// <summary>
    /// The message holds the pipeline's display name in the default culture, and it is built anew
    /// on each read.
    /// </summary>
    public IStringFormatArguments MessageArguments =>
        new StringFormatArguments(
            new[] { ValidationContext.Pipeline.Name.Display.DefaultCultureValue }
        );

    public bool? Validate()
    {
        var pipeline = ValidationContext.Pipeline;

        // A pipeline that is not a dimension gets null instead of a pass or a fail.
        if (!pipeline.Analytics.DimensionEnabled)
            return null;

        // The flag test runs first. The smart relationship lookup, which can throw, runs only when
        // both earlier tests are false.
        return
            pipeline.Analytics.MeasureGroupEnabled
            || IsRelatedToByMeasureGroup(pipeline)
            || IsReferencedBySmartCubeModel(pipeline);
    }

    bool IsRelatedToByMeasureGroup(IPipeline pipeline)
    {
        // Only measure-group pipelines are searched, and one cube relationship whose primary key
        // resolves to this pipeline is enough.
        if (
            ValidationContext
                .Model.AllPipelines.Where(p => p.Analytics.MeasureGroupEnabled)
                .SelectMany(p => p.CubeRelationships)
                .Any(r => ValidationContext.Pipeline.Equals(r.ResolvePrimaryKey()))
        )
        {
            return true;
        }

        // A reference relationship matches if either its intermediate or its referenced dimension
        // resolves to the pipeline. An empty side gives false through Or(false).
        return ValidationContext
            .Model.AllPipelines.Where(p => p.Analytics.MeasureGroupEnabled)
            .SelectMany(p => p.ReferenceRelationships)
            .Any(r =>
                r.IntermediateDimension.Select(d => pipeline.Equals(d.ResolvePrimaryKey()))
                    .Or(false)
                || r.ReferencedDimension.Select(d => pipeline.Equals(d.ResolvePrimaryKey()))
                    .Or(false)
            );
    }

    bool IsReferencedBySmartCubeModel(IPipeline pipeline)
    {
        try
        {
            return ValidationContext
                .Model.AllPipelines.SelectMany(p => _smartRelationshipsProvider.SmartRelationships(p))
                .Any(r =>
                    r.Match(
                        regular => pipeline.Equals(regular.DimensionPipeline),
                        reference =>
                            pipeline.Equals(reference.IntermediateDimensionPipeline)
                            || pipeline.Equals(reference.ReferencedDimensionPipeline)
                    )
                );
        }
        catch (Exception ex) when (ex.AlwaysThrow())
        {
            throw;
        }
        catch (Exception ex)
        {
            // Exceptions for which AlwaysThrow() is true are rethrown above. Any other exception
            // is logged and counted as no reference, so the rule can still produce its warning.
            _logger.Warning(ex, "Failed to retrieve smart relationships for validation");
            return false;
        }
    }
}
