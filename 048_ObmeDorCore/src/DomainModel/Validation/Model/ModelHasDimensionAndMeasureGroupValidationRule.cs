/*
 * Validation rule that requires at least one pipeline with measure groups enabled and at least one
 * with dimensions enabled. These may be different pipelines of the model.
 */
using System;
using System.Linq;

namespace ObmeDor.Core.DomainModel.Validation.Model;

internal class ModelHasDimensionAndMeasureGroupValidationRule : IValidationRule
{
    private readonly IReadOnlyModel _model;

    public ModelHasDimensionAndMeasureGroupValidationRule(
        IValidationContext validationContext,
        IReadOnlyModel model)
    {
        _model = model;
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.NoMeasureGroupsOrDimensionsInModel;

    public IValidationContext ValidationContext { get; }

    public Severity Severity => Severity.Error;

    public IStringFormatArguments MessageArguments => new StringFormatArguments();

    public bool? Validate()
    {
        // The && short-circuits, so the dimension scan is skipped when no measure group exists. A
        // model with no pipelines fails.
        return ModelHasMeasureGroup() && ModelHasDimension();
    }

    private bool ModelHasMeasureGroup()
    {
        return _model.AllPipelines.Any(p => p.Analytics.MeasureGroupEnabled);
    }

    private bool ModelHasDimension()
    {
        return _model.AllPipelines.Any(p => p.Analytics.DimensionEnabled);
    }
}
