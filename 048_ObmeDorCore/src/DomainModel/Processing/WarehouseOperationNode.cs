/*
 * Adapts a warehouse operation to the dependency-tree node shape. Its dependencies are new nodes
 * made by the factory each time they are enumerated. Equality and hash code come from the wrapped
 * domain object, so two nodes for the same pipeline or script compare equal even though they are
 * different objects. Visitor calls pass straight through to the wrapped operation.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Dependencies;

namespace ObmeDor.Core.DomainModel.Processing;

public sealed class WarehouseOperationNode : IHasDependencies<WarehouseOperationNode>, IEquatable<WarehouseOperationNode>
{
    private readonly IWarehouseOperationNodeFactory _warehouseOperationNodeFactory;
    private readonly IWarehouseOperationWithDependencies _warehouseOperationWithDependencies;

    public WarehouseOperationNode(IWarehouseOperationWithDependencies warehouseOperationWithDependencies, IWarehouseOperationNodeFactory warehouseOperationNodeFactory)
    {
        _warehouseOperationNodeFactory = warehouseOperationNodeFactory;
        _warehouseOperationWithDependencies = warehouseOperationWithDependencies;
    }

    /// <summary>
    /// Not cached: every enumeration creates fresh nodes, which is why equality rests on the domain
    /// object rather than on reference.
    /// </summary>
    public IEnumerable<WarehouseOperationNode> Dependencies => _warehouseOperationNodeFactory.CreateWarehouseOperationNodes(_warehouseOperationWithDependencies.Dependencies);

    public bool Equals(WarehouseOperationNode other)
    {
        return _warehouseOperationWithDependencies.DomainObject.Equals(other._warehouseOperationWithDependencies.DomainObject);
    }

    public override bool Equals(object obj)
    {
        return obj is WarehouseOperationNode other && Equals(other);
    }

    public override int GetHashCode()
    {
        return _warehouseOperationWithDependencies.DomainObject.GetHashCode();
    }

    public void Accept(IWarehouseOperationVisitor visitor)
    {
        _warehouseOperationWithDependencies.Accept(visitor);
    }

    public T Accept<T>(IWarehouseOperationVisitor<T> visitor)
    {
        return _warehouseOperationWithDependencies.Accept(visitor);
    }
}
