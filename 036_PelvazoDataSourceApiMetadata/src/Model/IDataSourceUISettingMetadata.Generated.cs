/*
 * A setting that adds a tooltip key and a second Accept, which targets the UI visitor, next to the
 * inherited one.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public partial interface IDataSourceUISettingMetadata: IDataSourceSettingMetadata
    {
        T Accept<T>(IDataSourceUISettingVisitor<T> visitor);
        string TooltipKey { get; }
    }
}
