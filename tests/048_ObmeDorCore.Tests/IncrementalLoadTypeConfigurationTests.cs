/*
 * Checks how a pipeline's default and quick incremental load types are derived from its table
 * loader. A helper mocks a loader with its own Add/Add settings and a data source reference, wraps
 * it in a pipeline and asks DerivedIncrementalLoadTypeConfiguration for the result. The override
 * flag decides whether the loader's settings or the resolved data source's apply.
 */
using Moq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Source;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Source;
using Xunit;

namespace ObmeDor.Core.Tests
{
    public class IncrementalLoadTypeConfigurationTests
    {
        /// <summary>
        /// overrideSettings drives OverrideWarehouseIncrementalSettings. The loader's own
        /// configured types are always Add for both, so an AddAndUpdate result can only come from
        /// the data source.
        /// </summary>
        private static IncrementalLoadTypeConfiguration ForTableLoader(bool overrideSettings, Mock<IDataSourceReference> dataSource)
        {
            var loader = new Mock<IFromDataSourceTableLoader>();
            loader.SetupGet(l => l.OverrideWarehouseIncrementalSettings).Returns(overrideSettings);
            loader.SetupGet(l => l.ConfiguredWarehouseIncrementalSettings)
                .Returns(new ConfiguredWarehouseAndCubeIncrementalSettings(IncrementalLoadType.Add, IncrementalLoadType.Add));
            loader.SetupGet(l => l.DataSource).Returns(dataSource.Object);
            var pipeline = Mock.Of<IPipeline>(p => p.Loader == loader.Object);
            return new DerivedIncrementalLoadTypeConfiguration().Get(pipeline);
        }

        [Fact]
        public void ATableLoaderTakesItsDataSourcesIncrementalTypes()
        {
            var dataSource = new Mock<IDataSourceReference>();
            // Default and quick types differ here so the test can tell which slot each lands in:
            // the expected configuration takes the default type first and the quick type second.
            dataSource.Setup(d => d.Resolve()).Returns(Mock.Of<IConfiguredDataSource>(ds =>
                ds.DefaultIncrementalType == IncrementalLoadType.AddAndUpdate && ds.QuickIncrementalType == IncrementalLoadType.Add));

            Assert.Equal(new IncrementalLoadTypeConfiguration(IncrementalLoadType.AddAndUpdate, IncrementalLoadType.Add),
                ForTableLoader(false, dataSource));
        }

        [Fact]
        public void ALoaderOverridingTheSettingsUsesItsOwnAndLeavesTheDataSourceUnresolved()
        {
            // A strict mock throws on any call that has no setup, including Resolve, so the test
            // fails if the data source is consulted while the loader overrides the settings.
            var dataSource = new Mock<IDataSourceReference>(MockBehavior.Strict);

            Assert.Equal(new IncrementalLoadTypeConfiguration(IncrementalLoadType.Add, IncrementalLoadType.Add),
                ForTableLoader(true, dataSource));
        }
    }
}
