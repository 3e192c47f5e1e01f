namespace Pelvazo.DataSource.Api.Metadata.Model;

/// <summary>
/// Both flags are fixed at construction. HasTableDescriptions is true when either flag is set, so
/// (false, false) means no table descriptions are offered at all, and (true, true) means both
/// routes work.
/// </summary>
public class TableDescriptionCapabilities : ITableDescriptionCapabilities
{
    public TableDescriptionCapabilities(bool suppliedWithTableList, bool suppliedOnDemand)
    {
        SuppliedWithTableList = suppliedWithTableList;
        SuppliedOnDemand = suppliedOnDemand;
    }

    /// <summary>
    /// Table descriptions can either be supplied when retrieving a list of tables or operated on demand via a combination of <see cref="IMetadataCapabilities.SupportsTableDescriptionsOnDemand"/> and individual <see cref="ISheetImportService.GetTableDescription"/> calls
    /// </summary>
    public bool HasTableDescriptions => SuppliedWithTableList || SuppliedOnDemand;

    /// <summary>
    /// Table descriptions can be supplied when retrieving a list of tables
    /// </summary>
    public bool SuppliedWithTableList { get; }

    /// <summary>
    /// Table descriptions can be supplied when operating on demand via <see cref="IMetadataCapabilities.SupportsTableDescriptionsOnDemand"/> and individual <see cref="ISheetImportService.GetTableDescription"/> calls
    /// </summary>
    public bool SuppliedOnDemand { get; }
}
