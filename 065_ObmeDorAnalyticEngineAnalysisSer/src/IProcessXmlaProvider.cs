namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    using Microsoft.AnalysisServices;

    /// <summary>
    /// Provides the XMLA commands required to process cube objects.
    /// </summary>
    public interface IProcessXmlaProvider
    {
        #region Public Methods and Operators

        /// <summary>
        /// Gets the XMLA command required to process the given object.
        /// </summary>
        /// <param name="cubeObject">
        /// The object to generate the XMLA for.
        /// </param>
        /// <param name="processType">
        /// The type of process to run.
        /// </param>
        /// <returns>
        /// The string XMLA command required to process the given object.
        /// </returns>
        string GetProcessXmla(IMajorObject cubeObject, ProcessType processType);

        #endregion
    }
}
