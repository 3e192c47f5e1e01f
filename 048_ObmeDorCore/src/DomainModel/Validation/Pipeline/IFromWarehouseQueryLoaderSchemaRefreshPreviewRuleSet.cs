namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    /// <summary>
    /// The rules a table loaded from a warehouse query must pass before it is previewed to refresh its schema.
    /// </summary>
    public interface IFromWarehouseQueryLoaderSchemaRefreshPreviewRuleSet : IRuleSet
    {
    }
}
