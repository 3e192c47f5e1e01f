/*
 * Reports an error when a loader that reads from another pipeline has a source schema that is no
 * longer fresh. The check is skipped when the source pipeline reference itself is invalid.
 */
using System;

using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Validation.Transform;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

internal class FromPipelineLoaderSourceSchemaIsFreshValidationRule : IValidationRule {
    public FromPipelineLoaderSourceSchemaIsFreshValidationRule(IValidationContext validationContext,
                                                               IFromPipelineLoader loader) {
        _loader           = loader;
        ValidationContext = validationContext;
    }

    public Enum? Code => ValidationCode.SourceSchemaRefreshRequired;
    public IValidationContext ValidationContext { get; }
    public Severity Severity => Severity.Error;
    public IStringFormatArguments MessageArguments => new StringFormatArguments();

    public bool? Validate() {
        // Null means the rule was not checked, so an invalid pipeline reference does not also
        // raise a schema refresh error.
        if (!_loader.SourcePipeline.IsValid) {
            return null;
        }

        return _loader.IsSourceSchemaFresh;
    }

    private readonly IFromPipelineLoader _loader;
}
