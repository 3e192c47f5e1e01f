/*
 * Declares an operation paired with its dependency node set, which dispatches to either visitor
 * form through Accept.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.Core.DomainModel.Processing
{
    public interface IWarehouseOperationWithDependencies
    {
        IDomainObject DomainObject { get; }
        IWarehouseOperationNodes Dependencies { get; }
        void Accept(IWarehouseOperationVisitor visitor);
        T Accept<T>(IWarehouseOperationVisitor<T> visitor);
    }
}
