/*
 * Reports dependency cycles among columns, with each DependencyCycle typed over
 * ColumnDependencyNode.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Dependencies;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    public interface IAttributeDependencyCycleProvider
    {
        IEnumerable<DependencyCycle<ColumnDependencyNode>> GetDependencyCycles();
    }
}
