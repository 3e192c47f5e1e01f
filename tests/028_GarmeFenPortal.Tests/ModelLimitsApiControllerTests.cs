/*
 * Resolves the model limits API controller through the portal's request scope, just as a request
 * would, then reads the processing time usage and extends the grace period twice, one day apart.
 * The license store records each grace start it is asked to save, and the clock reads a variable
 * the test moves forward between the calls.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Routing;
using Autofac;
using GarmeFen.Core.Licensing;
using GarmeFen.Licensing.LicenseProvider;
using GarmeFen.Portal.Controllers;
using Moq;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    [Collection("PortalStatics")]
    public class ModelLimitsApiControllerTests
    {
        // The processing-time page as a request builds its controller: the usage in whole milliseconds and whole days, and
        // the grace period started once, at the first extension.
        [Fact]
        public void TheProcessingTimeUsageIsReportedAndTheGracePeriodStartsOnlyOnce()
        {
            var now = new DateTime(2026, 6, 1, 10, 0, 0, DateTimeKind.Utc);
            var info = new LicenseInfo();
            var store = new Mock<ILicenseStore>();
            store.Setup(s => s.GetLicenseInfo()).Returns(info);
            var savedStarts = new System.Collections.Generic.List<DateTime?>();
            // Records the grace start of each saved license, in call order.
            store.Setup(s => s.UpdateLicenseInfo(It.IsAny<LicenseInfo>())).Callback<LicenseInfo>(i => savedStarts.Add(i.ProcessingTimeGracePeriodStart));
            // 15,009,000 ticks is 1.5009 seconds, so the whole milliseconds are 1500; 14.5 days
            // becomes 14 whole days. No license limit is set.
            var limits = Mock.Of<IAllModelsLimitInfoManager>(m => m.TotalProcessingTimeConsumed() == TimeSpan.FromTicks(15_009_000)
                && m.ProcessingTimeGracePeriodDaysLimit == TimeSpan.FromDays(14.5) && m.ProcessingTimeLicenseLimit == null);
            var clock = new Mock<Pelvazo.Time.IClock>();
            var time = now;
            // The lambda reads time on every call, so setting time later moves the clock for the
            // controller.
            clock.Setup(c => c.UtcNow).Returns(() => time);
            // The portal's container with the store, the limits and the clock overridden by these
            // instances.
            var container = AdminPageScriptsTests.BuildPortalContainer(b =>
            {
                b.RegisterInstance(store.Object).As<ILicenseStore>();
                b.RegisterInstance(limits).As<IAllModelsLimitInfoManager>();
                b.RegisterInstance(clock.Object).As<Pelvazo.Time.IClock>();
            });
            var previous = HttpContext.Current;
            // The request scope factory reads HttpContext.Current, so a fresh one is installed and
            // the previous one restored in finally.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            try
            {
                var controller = container.Resolve<GarmeFen.Portal.Modules.IRequestScopeFactory>()
                    .Create(new RequestContext(new HttpContextWrapper(HttpContext.Current), new RouteData()))
                    .Resolve<ModelLimitsApiController>();

                var usage = controller.GetProcessingTimeUsage().Data;
                controller.ExtendProcessingTimeGracePeriod();
                // A day later the second extension must keep the start recorded by the first.
                time = now.AddDays(1);
                controller.ExtendProcessingTimeGracePeriod();

                Assert.Equal(new ProcessingTimeUsage(1500, 14, null, null), usage);
                // Both calls save, and both record now: the start never moves to the later time.
                Assert.Equal(new DateTime?[] { now, now }, savedStarts);
            }
            finally
            {
                HttpContext.Current = previous;
            }
        }
    }
}
