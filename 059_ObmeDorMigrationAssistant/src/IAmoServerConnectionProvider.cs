using Microsoft.AnalysisServices;

namespace ObmeDor.MigrationAssistant
{
    /// <summary>
    /// Opens an AMO connection to the Analysis Services server holding the CubeXpress cube being imported.
    /// </summary>
    public interface IAmoServerConnectionProvider
    {
        Server CreateAmoServerConnection();
    }
}
