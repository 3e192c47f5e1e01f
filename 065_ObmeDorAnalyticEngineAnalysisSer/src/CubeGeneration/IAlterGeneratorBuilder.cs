/*
 * A factory with separate methods for the database alter generator and the data source alter
 * generator.
 */
namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
    public interface IAlterGeneratorBuilder
    {
        IDatabaseAlterGenerator BuildDatabaseAlterGenerator();

        IDataSourceAlterGenerator BuildDataSourceAlterGenerator();
    }
}
