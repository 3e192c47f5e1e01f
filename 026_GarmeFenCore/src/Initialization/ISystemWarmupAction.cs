/*
 * An asynchronous system-level warmup step that takes no arguments.
 */
using System.Threading.Tasks;

namespace GarmeFen.Core.Initialization;

public interface ISystemWarmupAction
{
    Task Run();
}
