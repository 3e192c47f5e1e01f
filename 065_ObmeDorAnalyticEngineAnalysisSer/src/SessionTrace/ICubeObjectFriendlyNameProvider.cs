namespace ObmeDor.AnalyticEngine.AnalysisServices.SessionTrace
{
    /// <summary>
    /// Maps full object paths from trace events to short names for processing job logs.
    /// </summary>
    public interface ICubeObjectFriendlyNameProvider
    {
        /// <summary>
        /// Converts the fully-qualifed object path into its name, which we hope is meaningful to the user
        /// This is necessary because AS Profiler trace items only provide the full path for display in the UI,
        /// but for our CubeLogger we want to extract some meaningful information suitable for display in the processing job logs.
        /// </summary>
        /// <param name="cubeObjectPath">The fully-qualified path of the cube object.</param>
        /// <returns>The friendly name of the cube object.</returns>
        string GetFriendlyNameFromObjectPath(string cubeObjectPath);
    }
}
