/*
 * An asynchronous organization-level warmup step that takes no arguments.
 */
using System.Threading.Tasks;

namespace GarmeFen.Core.Initialization;

public interface IOrganizationWarmupAction
{
    Task Run();
}
