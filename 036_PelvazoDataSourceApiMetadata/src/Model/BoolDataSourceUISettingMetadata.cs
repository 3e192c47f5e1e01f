/*
 * Adds a tooltip key to a boolean setting.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model
{
  public class BoolDataSourceUISettingMetadata : BoolDataSourceSettingMetadata, IBoolDataSourceUISettingMetadata
  {
    public BoolDataSourceUISettingMetadata(CommonDataSourceSettingDefinition setting, bool defaultValue, string tooltip) : base(setting, defaultValue)
    {
      TooltipKey = tooltip;
    }

    public string TooltipKey { get; }

    /// <summary>
    /// This overload serves UI setting visitors. Setting visitors still go through the inherited
    /// Accept, which dispatches to the base class's overload.
    /// </summary>
    public T Accept<T>(IDataSourceUISettingVisitor<T> visitor)
      => visitor.Visit(this);
  }
}
