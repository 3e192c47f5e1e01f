using System;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    /// <summary>
    /// The test cube could not be created on the analysis server during "Test Publishing" (CubeProcessTester); it
    /// carries the server's failure, whose message the user is shown.
    /// </summary>
    public class CubeCreationException : Exception
    {
        public CubeCreationException(Exception innerException) : base(innerException.Message, innerException)
        {
        }
    }
}
