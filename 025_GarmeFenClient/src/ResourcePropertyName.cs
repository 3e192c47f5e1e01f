namespace GarmeFen.Client
{
    /// <summary>What ListResources prints of each resource; any other value prints Id|Name|Type.</summary>
    public enum ResourcePropertyName
    {
        All,
        Id,
        Name,
        Type
    }
}
