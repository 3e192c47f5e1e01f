/*
 * Builds the portal's real container and checks that the repeated tasks include the
 * machine-restricted work pump and that the draining pump resolves. A temporary HttpContext is
 * current while resolving, and finally puts the previous one back so later tests don't inherit it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using Autofac;
using Pelvazo.Threading;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Helpers;
using Moq;
using Pelvazo.Web.Core;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class WorkPumpStartTests
    {
        [Fact]
        public void RepeatedTasksApplicationStartRunsIncludeTheMachineRestrictedWorkPump()
        {
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>());
            builder.RegisterInstance(new AmbientRequestContext(), true).As<Pelvazo.Web.Core.IRequestContext>();
            var container = builder.Build();
            var previous = HttpContext.Current;
            // Resolution runs with a current HttpContext for localhost whose response writes go
            // nowhere.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            try
            {
                // Each task alone: the work pump's chain (draining pump, queued pump, host-locked limiter, broker) resolves.
                var tasks = container.Resolve<IEnumerable<Lazy<IRepeatedTask>>>();
                // Each lazy task is built on its own, and one that fails to resolve here counts as
                // not being the pump.
                Assert.Contains(tasks, t => { try { return t.Value is MachineRestrictedWorkPump; } catch (Autofac.Core.DependencyResolutionException) { return false; } });
                Assert.IsType<DrainingWorkPump>(container.Resolve<IDrainingWorkPump>());
            }
            finally
            {
                HttpContext.Current = previous;
            }
        }
    }
}
