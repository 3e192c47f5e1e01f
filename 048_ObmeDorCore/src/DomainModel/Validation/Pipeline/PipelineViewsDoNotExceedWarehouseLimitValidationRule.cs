/*
 * A validation rule that fails when the warehouse views built for the context's pipeline nest
 * deeper than the warehouse server's maximum depth. Validate builds the final view node, rejects
 * cycles, measures tree depth recursively, then stores both counts in fields that MessageArguments
 * formats, so the message reflects the most recent comparison.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
namespace ObmeDor.Core.DomainModel.Validation.Pipeline;
#nullable enable

using System.Linq;
using Dependencies;
using Processing;
using Warehouse;

internal class PipelineViewsDoNotExceedWarehouseLimitValidationRule : IValidationRule
{
    private readonly IWarehouseServer _warehouse;
    private readonly IPipelineWarehouseViewsBuilder _pipelineWarehouseViewsBuilder;
    private readonly IDependencyCycleDetector _dependencyCycleDetector;
    private uint _nestedViewCount;
    private uint _maxNestedViews;

    public PipelineViewsDoNotExceedWarehouseLimitValidationRule
    (
        IValidationContext validationContext,
        IWarehouseServer warehouse,
        IPipelineWarehouseViewsBuilder pipelineWarehouseViewsBuilder,
        IDependencyCycleDetector dependencyCycleDetector
    )
    {
        _warehouse = warehouse;
        _pipelineWarehouseViewsBuilder = pipelineWarehouseViewsBuilder;
        _dependencyCycleDetector = dependencyCycleDetector;
        ValidationContext = validationContext;
    }

    public IValidationContext ValidationContext { get; }
    public Enum Code => ValidationCode.PipelineViewsExceedWarehouseLimit;
    public Severity Severity => Severity.Error;

    public IStringFormatArguments MessageArguments => new StringFormatArguments(_nestedViewCount).Add(_maxNestedViews);

    private bool? CompareViewCounts(uint nestedViewCount, uint maximumNestedViewCount)
    {
        _nestedViewCount = nestedViewCount;
        _maxNestedViews = maximumNestedViewCount;

        // Equality passes: a depth of 3 against a limit of 3 is valid.
        return nestedViewCount <= maximumNestedViewCount;
    }

    public bool? Validate()
    {
        // If the server reports no limit there is nothing to check, so the rule passes.
        if (_warehouse.Capabilities.MaxNestedViewDepth is not { } maximumNestedViewCount)
            return true;

        PipelineWarehouseViewNode? viewNodes;

        try
        {
            viewNodes = _pipelineWarehouseViewsBuilder.BuildFinalWarehouseViewNode(ValidationContext.Pipeline!);

            if (viewNodes is null)
                return true;

            // A cycle returns null, not false, and must be caught here because the depth recursion
            // below would not end on a cyclic graph.
            if (_dependencyCycleDetector.DetectDependencyCycles(viewNodes.ToEnumerable()).Any())
                return default;
        }
        catch (Exception)
        {
            // Any exception while building views or detecting cycles also gives null, an
            // undetermined result.
            return null;
        }

        var nestedViewCount = MaximumDepthOfViewsTree(viewNodes);

        return CompareViewCounts(nestedViewCount, maximumNestedViewCount);
    }

    /// <summary>
    /// A leaf counts 1 and a parent adds 1 to its deepest child: a root over a leaf and a view that
    /// depends on a leaf gives max(1, 2) + 1 = 3.
    /// </summary>
    private static uint MaximumDepthOfViewsTree(PipelineWarehouseViewNode pipelineWarehouseViewNode) =>
        pipelineWarehouseViewNode.Dependencies.None()
            ? 1
            : pipelineWarehouseViewNode.Dependencies.Select(MaximumDepthOfViewsTree).Max() + 1;
}
