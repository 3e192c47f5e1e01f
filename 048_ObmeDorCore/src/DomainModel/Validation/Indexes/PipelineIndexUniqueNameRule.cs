/*
 * Error-severity rule that fails when another user index of the pipeline shares this index's name,
 * with the name as its message argument.
 */
using System;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;

namespace ObmeDor.Core.DomainModel.Validation.Indexes;

public class PipelineIndexUniqueNameRule : IValidationRule
{
    public PipelineIndexUniqueNameRule(
        IValidationContext validationContext,
        ILookup<string, IUserPipelineIndex> lookup,
        IPipelineIndex pipelineIndex)
    {
        _lookup = lookup;
        _pipelineIndex = pipelineIndex;
        ValidationContext = validationContext;
    }

    public Enum Code => ValidationCode.IndexNameNotUnique;

    public IValidationContext ValidationContext { get; }

    public Severity Severity => Severity.Error;

    public IStringFormatArguments MessageArguments =>
        new StringFormatArguments(_pipelineIndex.Name);

    /// <summary>
    /// The lookup indexer returns an empty group for a name it lacks, so an index missing from the
    /// lookup reaches IsSingular with no entries rather than throwing.
    /// </summary>
    public bool? Validate() => _lookup[_pipelineIndex.Name].IsSingular();

    private readonly ILookup<string, IUserPipelineIndex> _lookup;
    private readonly IPipelineIndex _pipelineIndex;
}
