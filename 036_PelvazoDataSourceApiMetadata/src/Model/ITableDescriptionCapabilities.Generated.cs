/*
 * Flags for whether table descriptions exist and whether they come with the table list or on
 * demand.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public partial interface ITableDescriptionCapabilities
    {
        bool HasTableDescriptions { get; }
        bool SuppliedWithTableList { get; }
        bool SuppliedOnDemand { get; }
    }
}
