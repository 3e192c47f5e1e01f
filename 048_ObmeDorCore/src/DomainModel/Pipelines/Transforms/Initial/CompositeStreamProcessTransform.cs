/*
 * Chains stream transforms so each one receives the previous one's output table, all with the same
 * timestamp.
 */
using ObmeDor.Core.Relational.Data;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Initial;

public class CompositeStreamProcessTransform : IStreamProcessTransform
{
    private readonly IReadOnlyList<IStreamProcessTransform> _streamTransforms;

    public CompositeStreamProcessTransform(params IStreamProcessTransform[] streamTransforms)
    {
        _streamTransforms = streamTransforms;
    }

    /// <summary>
    /// Transforms run in the order they were passed to the constructor, and with none the input
    /// table comes back unchanged.
    /// </summary>
    public IStreamDataTable StreamProcess(IStreamDataTable table, WarehouseTimeStamp timestamp)
        => _streamTransforms.Aggregate(table, (current, transform) => transform.StreamProcess(current, timestamp));
}
