/*
 * Implements the pump's pause as a fixed five-second asynchronous delay, registered as one shared
 * IWorkPumpDelay instance.
 */
using System;
using System.Threading.Tasks;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.BackgroundTasks.Queue.WorkPump
{
    [SingleInstance(As = new[] { typeof(IWorkPumpDelay) })]
    public class WorkPumpDelay : IWorkPumpDelay
    {
        public async Task Pause()
        {
            await Task.Delay(TimeSpan.FromSeconds(5));
        }
    }
}
