namespace GarmeFen.Core.PowerBI
{
    /// <summary>
    /// A Power BI workspace (group) as the REST API's /myorg/groups answers it.
    /// </summary>
    public record PowerBiWorkspace(string Id, string Name);

    /// <summary>
    /// A Power BI dataset as the REST API's /myorg/groups/{workspaceId}/datasets answers it.
    /// </summary>
    public record PowerBiDataset(string Id, string Name, string WebUrl);

    /// <summary>
    /// The workspace under the IPowerBIApiService spelling.
    /// </summary>
    public record PowerBIWorkspace(string Id, string Name);

    /// <summary>
    /// The dataset under the IPowerBIApiService spelling.
    /// </summary>
    public record PowerBIDataset(string Id, string Name, string WebUrl);
}
