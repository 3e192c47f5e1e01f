/*
 * Creates column id providers for one step of a pipeline, identified by pipeline and step id; the
 * second overload also accepts extra name-to-ColumnId mappings supplied as tuples.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Controllers.Helper
{
    public interface IStepColumnIdProviderFactory
    {
        IColumnIdProvider Create(IPipeline pipeline, Guid stepId);
        IColumnIdProvider Create(IPipeline pipeline, Guid stepId, IEnumerable<(string name, ColumnId id)> bonusMappings);
    }
}
