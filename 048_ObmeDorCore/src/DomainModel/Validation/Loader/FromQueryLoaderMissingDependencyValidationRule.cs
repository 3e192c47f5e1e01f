/*
 * Reports an error when the loader in the validation context has pipeline references that are not
 * valid, and lists their names in the message.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Validation.Transform;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Loader;

internal class FromQueryLoaderMissingDependencyValidationRule : IValidationRule {
    public FromQueryLoaderMissingDependencyValidationRule(IValidationContext validationContext) {
        ValidationContext = validationContext;
    }

    public Enum? Code => ValidationCode.FromQueryLoaderMissingDependency;

    public IValidationContext ValidationContext { get; }

    public Severity Severity => Severity.Error;

    /// <summary>
    /// Names are joined with a comma and a space, so invalid references A and B give "A, B". The
    /// filter runs again here, apart from Validate.
    /// </summary>
    public IStringFormatArguments MessageArguments =>
        new StringFormatArguments(UnresolvedDependencies().Select(r => r.Name).Join(", "));

    public bool? Validate() => UnresolvedDependencies().None();

    /// <summary>
    /// The query is lazy and runs again on each call, so it reflects the references at the moment
    /// it is enumerated.
    /// </summary>
    private IEnumerable<IPipelineReference> UnresolvedDependencies() =>
        ValidationContext.Loader.PipelineReferences.Where(r => r.IsValid is false);
}
