/*
 * Creates a partition for a measure group, bound through a data source view table binding to the
 * measure group's table. Storage mode comes from the cube configuration, and proactive caching
 * settings come from the proactive caching generator.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dimensions;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.Analytics.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Cubes
{
    internal class PartitionGenerator : IPartitionGenerator
    {
        private readonly IProactiveCachingGenerator proactiveCachingGenerator;
        private readonly IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator;

        public PartitionGenerator(
            IProactiveCachingGenerator proactiveCachingGenerator,
            IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator)
        {
            this.proactiveCachingGenerator = proactiveCachingGenerator;
            this.identifiersGenerator = identifiersGenerator;
        }

        /// <summary>
        /// Partition id, name and data source view id come from calls that take no arguments, so
        /// only the table id depends on the measure group. ProcessingMode is always Regular.
        /// </summary>
        public Partition Generate(MeasureGroup measureGroup, ICubeConfiguration cubeConfiguration)
        {
            return new Partition
            {
                Id = identifiersGenerator.GeneratePartitionId(),
                Name = identifiersGenerator.GeneratePartitionName(),
                Source = new Binding(BindingType.DsvTableBinding)
                {
                    DataSourceViewId = identifiersGenerator.GenerateDataSourceViewId(),
                    TableId = identifiersGenerator.SanitizeTableId(measureGroup.TableId)
                },
                StorageMode = cubeConfiguration.StorageMode,
                ProcessingMode = ProcessingMode.Regular,
                ProactiveCaching = proactiveCachingGenerator.Generate()
            };
        }
    }
}
