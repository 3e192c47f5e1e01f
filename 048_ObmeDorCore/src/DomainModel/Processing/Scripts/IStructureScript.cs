/*
 * A process script that carries dependencies on other structure scripts and says whether it runs
 * after a structure update.
 */
using ObmeDor.Core.DomainModel.Dependencies;

namespace ObmeDor.Core.DomainModel.Processing.Scripts;

public interface IStructureScript
:
    IProcessScript,
    IHasDependencies<IStructureScript>
{
    bool ShouldRunAfterStructureUpdate { get; }
}
