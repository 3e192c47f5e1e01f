namespace ObmeDor.Core.IncrementalLoad;

/// <summary>
/// The timestamps a pipeline's warehouse table was last loaded up to: valid ones, or invalid with
/// the reason a full load is needed.
/// </summary>
public interface IWarehousePipelineTimestamp
{
}
