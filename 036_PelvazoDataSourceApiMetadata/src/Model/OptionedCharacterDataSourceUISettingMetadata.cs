/*
 * Adds a tooltip key to the optioned character setting. The constructor takes the tooltip before
 * allowValueNotFromList, then forwards the remaining arguments in the base class's order.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model
{
  public class OptionedCharacterDataSourceUISettingMetadata : OptionedCharacterDataSourceSettingMetadata, IOptionedCharacterDataSourceUISettingMetadata
  {
    public OptionedCharacterDataSourceUISettingMetadata(
      CommonDataSourceSettingDefinition setting, 
      ISettingOptionsFactory<char> options, 
      char defaultValue, 
      string defaultCaption, 
      string tooltip, 
      bool allowValueNotFromList,
      OptionedSettingInitializeStrategy initializeStrategy
    ) : base(setting, options, defaultValue, defaultCaption, allowValueNotFromList, initializeStrategy)
    {
      TooltipKey = tooltip;
    }

    public string TooltipKey { get; }

    /// <summary>
    /// This overload serves UI setting visitors; setting visitors still go through the inherited
    /// Accept.
    /// </summary>
    public T Accept<T>(IDataSourceUISettingVisitor<T> visitor)
      => visitor.Visit(this);
  }
}
