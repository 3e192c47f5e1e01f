/*
 * Assembles alter generators from collaborators that are supplied once at construction.
 * BuildDatabaseAlterGenerator builds a chain of three parts: a DatabaseGenerator, a
 * DatabaseObjectDefinitionGenerator that is given that generator and the publish canonicalizer,
 * and a DatabaseAlterGenerator that wraps the result. Each call builds a new chain and a new
 * WindowsCollationNameGenerator, while the injected generators are shared across calls.
 * BuildDataSourceAlterGenerator only pairs the data source object-definition generator with the
 * identifiers generator.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Cubes;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Security;
using ObmeDor.AnalyticEngine.AnalysisServices.Canonicalization;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
    internal class AlterGeneratorBuilder : IAlterGeneratorBuilder
    {
        private readonly IDataSourceViewGenerator _dataSourceViewGenerator;
        private readonly IDatabasePublishCanonicalizer _databasePublishCanonicalizer;

        /// <summary>
        /// Dimension generator from the CubeModelBuilders namespace; it reaches DatabaseGenerator
        /// as the second-to-last argument, separately from _cubeDimensionGenerator.
        /// </summary>
        private readonly ObmeDor.CubeModelBuilders.IDimensionGenerator _dimensionGenerator;
        private readonly IAnalysisServicesCubeIdentifiersGenerator _identifiersGenerator;
        private readonly ICubeSecurityGenerator _cubeSecurityGenerator;
        private readonly IDataSourceGenerator _dataSourceGenerator;
        /// <summary>
        /// Dimension generator from the Analysis Services Dimensions namespace, passed to
        /// DatabaseGenerator next to the cube generator; the two IDimensionGenerator types are
        /// distinct and cannot stand in for each other.
        /// </summary>
        private readonly ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dimensions.IDimensionGenerator _cubeDimensionGenerator;
        private readonly ICubeGenerator _cubeGenerator;
        private readonly IDataSourceObjectDefinitionGenerator _dataSourceObjectDefinitionGenerator;

        public AlterGeneratorBuilder(
            IDataSourceViewGenerator dataSourceViewGenerator,
            IDatabasePublishCanonicalizer databasePublishCanonicalizer,
            ObmeDor.CubeModelBuilders.IDimensionGenerator cubeModelDimensionGenerator,
            IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator,
            ICubeSecurityGenerator cubeSecurityGenerator,
            IDataSourceGenerator dataSourceGenerator,
            ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dimensions.IDimensionGenerator dimensionGenerator,
            ICubeGenerator cubeGenerator,
            IDataSourceObjectDefinitionGenerator dataSourceObjectDefinitionGenerator)
        {
            _dataSourceViewGenerator = dataSourceViewGenerator;
            _databasePublishCanonicalizer = databasePublishCanonicalizer;
            // The parameter names cross over: cubeModelDimensionGenerator fills
            // _dimensionGenerator and dimensionGenerator fills _cubeDimensionGenerator, so check
            // which is which before changing the wiring.
            _dimensionGenerator = cubeModelDimensionGenerator;
            _identifiersGenerator = identifiersGenerator;
            _cubeSecurityGenerator = cubeSecurityGenerator;
            _dataSourceGenerator = dataSourceGenerator;
            _cubeDimensionGenerator = dimensionGenerator;
            _cubeGenerator = cubeGenerator;
            _dataSourceObjectDefinitionGenerator = dataSourceObjectDefinitionGenerator;
        }

        public IDatabaseAlterGenerator BuildDatabaseAlterGenerator()
        {
            // Two arguments share the IDimensionGenerator simple name, so their positions matter;
            // the CubeModelBuilders one goes just before the collation name generator.
            var databaseGenerator = new DatabaseGenerator(
                _dataSourceViewGenerator,
                _dataSourceGenerator,
                _cubeDimensionGenerator,
                _cubeGenerator,
                _cubeSecurityGenerator,
                _dimensionGenerator, new WindowsCollationNameGenerator()
                );

            var databaseObjectDefinitionGenerator = new DatabaseObjectDefinitionGenerator(
                databaseGenerator,
                _databasePublishCanonicalizer
                );

            return new DatabaseAlterGenerator(databaseObjectDefinitionGenerator);
        }

        public IDataSourceAlterGenerator BuildDataSourceAlterGenerator()
        {
            return new DataSourceAlterGenerator(_dataSourceObjectDefinitionGenerator, _identifiersGenerator);
        }
    }
}
