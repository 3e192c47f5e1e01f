namespace ObmeDor.Ssas.Common
{
    /// <summary>
    /// Opens a connected server object of the asked-for object model (AMO for multidimensional, TOM for tabular)
    /// from the connection info.
    /// </summary>
    public interface IAmoServerConnectionFactory
    {
        T Create<T>(IAnalysisServicesServerConnectionInfo connectionInfo)
            where T : Microsoft.AnalysisServices.Core.Server, new();

        /// <summary>Joins the connection to the given server session.</summary>
        T Create<T>(IAnalysisServicesServerConnectionInfo connectionInfo, string sessionId)
            where T : Microsoft.AnalysisServices.Core.Server, new();
    }
}
