/*
 * Pairs a pipeline id with a data supplier id as one key compared by value.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

public record PipelineDataSupplierId(DomainObjectId PipelineId, DataSupplierId DataSupplierId);
