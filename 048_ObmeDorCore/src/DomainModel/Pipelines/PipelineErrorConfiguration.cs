/*
 * Holds a pipeline's error mode as one mutable property.
 */
namespace ObmeDor.Core.DomainModel.Pipelines;

public class PipelineErrorConfiguration
{
    public PipelineErrorMode ErrorMode { get; set; }
}
