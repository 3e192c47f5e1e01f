using NodaTime;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Warehouse;
using Xunit;

namespace ObmeDor.Core.Tests
{
    public class ActualLoadTypeTests
    {
        [Fact]
        public void EachLoadTypeTakesItsOwnBranch()
        {
            var lastProcess = new WarehouseTimeStamp(Instant.FromUnixTimeSeconds(1_700_000_000));

            string Branch(ActualLoadType loadType) => loadType.Match(_ => "full", a => "addAndUpdate " + (a.LastProcessTime == lastProcess), o => "addOnly " + (o.LastProcessTime == lastProcess));

            Assert.Equal("full", Branch(ActualLoadType.FullLoad));
            Assert.Equal("addAndUpdate True", Branch(ActualLoadType.AddAndUpdateFrom(lastProcess)));
            Assert.Equal("addOnly True", Branch(ActualLoadType.AddOnlyFrom(lastProcess)));
        }
    }
}
