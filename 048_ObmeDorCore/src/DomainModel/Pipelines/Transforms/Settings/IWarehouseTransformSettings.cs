namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    /// <summary>
    /// Settings of one transform a step applies in the warehouse (aggregate, mapping, filter,
    /// history, calculation, lookup, SQL, union, unmap, unpivot, common output, classification,
    /// REST, forecasting); WarehouseTransformSettingsExtensions.Match dispatches on the kind.
    /// </summary>
    public interface IWarehouseTransformSettings
    {
    }
}
