/*
 * Strips the Server header from the response before calling the next middleware, on every request.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Owin;

namespace GarmeFen.Portal.Owin
{
    public class ServerHeaderRemoverMiddleware : IPelvazoOwinMiddleware
    {
        public async Task Invoke(IOwinContext context, Func<Task> next)
        {
            // Hide 'Server: Microsoft-IIS/*'
            context.Response.Headers.Remove("Server");
            
            await next();
        }
    }
}
