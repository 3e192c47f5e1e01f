/*
 * Pairs a pipeline name with the validation errors found in it; equality compares the name and the
 * error list in order, using each error's own value equality.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

public record ValidationErrorFailureContext : PipelineNameFailureContext
{
    private readonly IReadOnlyList<ValidationErrorDetails> _errors;

    public virtual bool Equals(ValidationErrorFailureContext? other)
    {
        return other is not null &&
               PipelineName == other.PipelineName &&
               Errors.SequenceEqual(other.Errors);
    }
    
    public override int GetHashCode()
    {
        return base.GetHashCode() ^ new CollectionEqualityComparer<object>().GetHashCode(Errors);
    }
    
    public IReadOnlyList<ValidationErrorDetails> Errors => _errors;

    public ValidationErrorFailureContext(string pipelineName, IReadOnlyList<ValidationErrorDetails> errors) : base(pipelineName)
    {
        // A null list becomes empty, so Errors is never null and consumers can enumerate it
        // directly.
        _errors = errors ?? new List<ValidationErrorDetails>();
    }
}
