namespace ObmeDor.UI.ModelServers;

/// <summary>
/// Which kind of Analysis Services a model server's connection reaches: a multidimensional
/// server of its own, or the provisioned (hosted) service.
/// </summary>
public enum AnalysisServicesServerType
{
    MultiDimensional,
    Service
}
