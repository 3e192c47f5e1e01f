/*
 * Resolves the column a lookup refers to, from the local lookup step's table schema and the
 * hydrated lookup settings.
 */
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines;

public interface ILookupColumnReferenceResolver
{
    IColumn Resolve(IPipelineTableSchema localLookupStepSchema, IHydratedLookupSettings lookupSettings);
}
