namespace Pelvazo.Olap.Amo
{
    /// <summary>   
    /// Contains the model name, dataset ID and workspace name.  
    /// </summary>  
    public record PowerBIModelInformation(string Name, string datasetId, string workspaceName);
}
