/*
 * Declares a two-way conversion between stored Analysis Services connection details and the client
 * connection settings model. One method reads the settings out, and the other writes edited
 * settings back.
 */
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Web.Core.Models.DataSource;

namespace Pelvazo.Web.Core.Resources.DataSource
{
    public interface IConnectionDetailsAdapter
    {
        ClientConnectionSettingsModel GetConnectionSettings(IAnalysisServicesConnectionDetailsStore connectionDetails);
        void UpdateConnectionDetails(IAnalysisServicesConnectionDetailsStore connectionDetails, ClientConnectionSettingsModel connectionSettingsModel);
    }
}
