/*
 * Groups data source job constraints by pipeline, so each pipeline can map to several constraints.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    using System.Collections.Generic;
    using System.Linq;

    public interface IDataSourceConstraintGenerator
    {
        ILookup<IPipeline, DataSourceJobConstraint> GetConstraints(IEnumerable<IPipeline> pipelines);
    }
}
