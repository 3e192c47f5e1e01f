using System.Linq;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;
using Pelvazo.Collections;
using Xunit;

namespace ObmeDor.Core.Tests
{
    public class LoadTypeAndParameterTests
    {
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
