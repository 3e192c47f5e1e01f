using System.Threading.Tasks;
using GarmeFen.Core;
using GarmeFen.Portal.Models;
using GarmeFen.Portal.Profiling;
using Moq;
using Newtonsoft.Json;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    // The designer's DebugVariables client object lists the profiling the host can do (ProfilerHandler over the
    // registered profilers); a run prepares, attaches and starts the profiler, and stopping it gives its results' path.
    public class ProfilingClientObjectTests
    {
        [Fact]
        public async Task TheDesignerIsToldTheRegisteredProfilersAndARunGivesItsResults()
        {
            var memory = new Mock<IProfiler>();
            memory.Setup(p => p.Type).Returns(ProfilingType.Memory);
            memory.Setup(p => p.IsActive).Returns(true);
            memory.Setup(p => p.CanDetach).Returns(true);
            memory.Setup(p => p.EnsurePrerequisites(It.IsAny<ProfilingConfig>())).Returns(Task.CompletedTask);
            memory.Setup(p => p.Detach()).Returns("/snapshots/memory.dmp");
            var handler = new ProfilerHandler(new ProfilerProvider(new[] { memory.Object }), new ProfilerConfigFactory(), Mock.Of<IProfilerSnapshotPathProvider>());

            Assert.Equal("{\"SupportedProfilingTypes\":[1]}", JsonConvert.SerializeObject(new DebugVariablesClientObjectBuilder(handler).Build()));
            await handler.Start(ProfilingType.Memory);
            Assert.True(handler.IsProfiling);
            Assert.Equal("/snapshots/memory.dmp", handler.Stop());
            Assert.False(handler.IsProfiling);
            memory.Verify(p => p.Attach(It.IsAny<ProfilingConfig>()));
            memory.Verify(p => p.Start());
        }
    }
}
