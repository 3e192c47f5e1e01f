/*
 * Pairs a sampled data table with the pipelines previewed from that sample.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines;

public record SampledDataTable(
    IDataTable DataTable, 
    IReadOnlyCollection<IPipeline> PreviewedFromSample); 
