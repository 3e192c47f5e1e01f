/*
 * Declares a node set made of two read-only lists, data scripts and pipelines, which dependency
 * providers take as input and return as output.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.Core.DomainModel.Processing
{
    public interface IWarehouseOperationNodes
    {
        IReadOnlyList<IDataScript> DataScripts { get; }
        IReadOnlyList<IPipeline> Pipelines { get; }
    }
}
