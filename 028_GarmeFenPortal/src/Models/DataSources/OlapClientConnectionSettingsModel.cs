/*
 * Pairs the analysis services client connection settings with a flag for whether they are
 * persisted.
 */
using Pelvazo.Query.Connections;
using Pelvazo.Web.Core;

using Pelvazo.Web.Core.Models.DataSource;

namespace GarmeFen.Portal.Models.DataSources
{
    public class OlapClientConnectionSettingsModel
    {
        public ClientConnectionSettingsModel AnalysisServicesSettings { get; set; }
        public bool IsPersisted { get; set; }
    }
}
