/*
 * A single-instance IWebHostingEnvironment that passes work items to ASP.NET's
 * HostingEnvironment.QueueBackgroundWorkItem, whose token is cancelled when the application shuts
 * down.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;
using System.Web.Hosting;

namespace Pelvazo.Web.Core
{
    [SingleInstance(As=[typeof(IWebHostingEnvironment)])]
    public class WebHostingEnvironment : IWebHostingEnvironment
    {
        public void QueueBackgroundWorkItem(Func<CancellationToken, Task>? workItem)
        {
            HostingEnvironment.QueueBackgroundWorkItem(workItem);
        }
    }
}
