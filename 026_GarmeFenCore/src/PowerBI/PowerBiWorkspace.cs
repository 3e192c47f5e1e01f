namespace GarmeFen.Core.PowerBI
{
    /// <summary>
    /// A Power BI workspace (group) as the REST API's /myorg/groups answers it.
    /// </summary>
    public record PowerBIWorkspace(string Id, string Name);

    /// <summary>
    /// A Power BI dataset as the REST API's /myorg/groups/{workspaceId}/datasets answers it.
    /// </summary>
    public record PowerBIDataset(string Id, string Name, string WebUrl);
}
