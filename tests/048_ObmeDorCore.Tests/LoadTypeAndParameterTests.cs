using System.Linq;
using NodaTime;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Warehouse;
using Pelvazo.Collections;
using Xunit;

namespace ObmeDor.Core.Tests
{
    public class LoadTypeAndParameterTests
    {
        [Fact]
        public void AnIncrementalLoadTypeTakesItsOwnBranch()
        {
            ActualLoadType loadType = ActualLoadType.AddOnlyFrom(new WarehouseTimeStamp(Instant.FromUnixTimeSeconds(0)));

            Assert.Equal("add only", loadType.Match(_ => "full", _ => "add and update", _ => "add only"));
        }

        [Fact]
        public void AParameterInAnInClauseStandsForItsCommaSeparatedValues()
        {
            var regions = new SystemParameter("Regions", StringDataType.Max, @"North, South\, East", true, "", "");
            var resolver = new ParameterResolver(new IParameter[] { regions });
            var values = new ParameterListValueProvider(new InClauseExpressionValueSplitter());

            var resolved = resolver.Resolve(new ParameterName("Regions")).OrThrow(new System.Exception("not resolved"));

            Assert.Equal(new[] { "North", "South, East" }, values.GetValues(resolved).ToArray());
            Assert.False(resolver.Resolve(new ParameterName("Other")).Any());
        }
    }
}
