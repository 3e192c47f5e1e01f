using System;
using System.IO;
using System.Threading.Tasks;
using GarmeFen.Core.Settings.New;
using GarmeFen.Portal.Controllers;
using GarmeFen.Portal.Profiling;
using Moq;
using Pelvazo.Web.Core.Resources;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    // Switching profiling on, as the portal's container builds the handler: a profiler is found for each profiling type
    // the designer is offered, and a memory run measures the process at its start and its stop into the snapshot folder.
    [Collection("PortalStatics")]
    public class ProfilerTests
    {
        [Fact]
        public async Task A_profiler_is_found_for_its_type_and_a_run_leaves_its_snapshot()
        {
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..")));
            var builder = new PortalContainerBuilderFactory().Create(Mock.Of<IIsInCloudSetting>());
            builder.RegisterInstance(new AmbientRequestContext(), true).As<Pelvazo.Web.Core.IRequestContext>();
            var container = builder.Build();
            var handler = container.Resolve<IProfilerHandler>();

            Assert.Equal("Performance Memory Timeline", string.Join(" ", System.Linq.Enumerable.OrderBy(handler.SupportedTypes, t => t)));
            await handler.Start(ProfilingType.Memory);
            Assert.True(handler.IsProfiling);
            var snapshot = handler.Stop();

            Assert.False(handler.IsProfiling);
            Assert.Equal(container.Resolve<IProfilerSnapshotPathProvider>().SnapshotDir, Path.GetDirectoryName(snapshot));
            var lines = File.ReadAllLines(snapshot);
            Assert.Equal(2, lines.Length);
            Assert.All(lines, l => Assert.Contains("managed heap", l));
        }
    }
}
