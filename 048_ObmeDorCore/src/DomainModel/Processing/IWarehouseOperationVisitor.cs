/*
 * Declares visitors over the two kinds of warehouse operation, pipelines and data scripts, in a
 * void form and a covariant form that returns a result.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.Core.DomainModel.Processing
{
    public interface IWarehouseOperationVisitor
    {
        void Visit(IPipeline pipeline);
        void Visit(IDataScript dataScript);
    }

    public interface IWarehouseOperationVisitor<out T>
    {
        T Visit(IPipeline pipeline);
        T Visit(IDataScript dataScript);
    }
}
