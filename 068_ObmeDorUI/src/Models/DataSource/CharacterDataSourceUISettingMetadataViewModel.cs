/*
 * Adds layout and display data to the character setting view model for a setting rendered in the
 * UI: grid position, label and tooltip keys, and whether the setting is overridable.
 */
using Pelvazo.DataSource.Api.Metadata.Model;

namespace ObmeDor.UI.Models.DataSource
{
	public class CharacterDataSourceUISettingMetadataViewModel : CharacterDataSourceSettingMetadataViewModel,
	                                                             IDataSourceUISettingMetadataViewModel
	{
		public CharacterDataSourceUISettingMetadataViewModel(ICharacterDataSourceUISettingMetadata dataSourceSetting,
		                                                     IDisabledOnConditionConverter disabledOnConditionConverter) : base(dataSourceSetting,
		                                                                                                                        disabledOnConditionConverter)
		{
			// Read once at construction; the get-only properties below keep these values after
			// that.
			Row = dataSourceSetting.Row;
			Column = dataSourceSetting.Column;
			LabelKey = dataSourceSetting.LabelKey;
			TooltipKey = dataSourceSetting.TooltipKey;
			Overridable = dataSourceSetting.Overridable;
		}

		public int Row { get; }
		public int Column { get; }
		public string LabelKey { get; }
		public string TooltipKey { get; }
		public bool Overridable { get; }
	}
}
