/*
 * Declares producing WarehouseOperationNode items from a set of pipelines and data scripts.
 */
using System.Collections.Generic;
using Pelvazo.Collections;

namespace ObmeDor.Core.DomainModel.Processing
{
    public interface IWarehouseOperationNodeFactory
    {
        IEnumerable<WarehouseOperationNode> CreateWarehouseOperationNodes(IWarehouseOperationNodes warehouseOperationNodes);
    }
}
