/*
 * A middleware step that takes the OWIN context and a next delegate returning a Task.
 */
using System.Threading.Tasks;
using Microsoft.Owin;

namespace GarmeFen.Portal.Owin
{
    public interface IPelvazoOwinMiddleware
    {
        Task Invoke(IOwinContext context, System.Func<Task> next);
    }
}
