/*
 * Contract for mapping a pipeline to the table id it writes to.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.SqlGraph;

namespace ObmeDor.Core.Relational;

public interface IPipelineTableIdGenerator
{
    ITableId CreateTableId(IPipeline pipeline);
}
