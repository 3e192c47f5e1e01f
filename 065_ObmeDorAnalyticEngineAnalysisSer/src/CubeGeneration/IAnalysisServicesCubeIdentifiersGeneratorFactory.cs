namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
    /// <summary>
    /// Factory interface for <see cref="IAnalysisServicesCubeIdentifiersGenerator"/>.
    /// </summary>
    public interface IAnalysisServicesCubeIdentifiersGeneratorFactory
    {
        /// <summary>
        /// Returns a new generator on each call; callers should not assume instances are shared.
        /// </summary>
        IAnalysisServicesCubeIdentifiersGenerator Create();
    }
}
