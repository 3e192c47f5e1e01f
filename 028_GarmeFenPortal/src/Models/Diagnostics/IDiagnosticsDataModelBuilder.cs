/*
 * Builds a diagnostics data model for one given access point.
 */
using GarmeFen.Licensing.AccessPointProvider;

namespace GarmeFen.Portal.Models.Diagnostics
{
    public interface IDiagnosticsDataModelBuilder
    {
        DiagnosticsDataModel Build(IAccessPoint accessPoint);
    }
}
