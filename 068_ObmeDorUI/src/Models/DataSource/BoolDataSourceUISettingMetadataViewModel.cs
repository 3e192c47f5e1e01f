/*
 * Adds layout and display data to the bool setting view model for a setting shown in the UI: grid
 * row and column, label and tooltip keys, and the overridable flag.
 */
using Pelvazo.DataSource.Api.Metadata.Model;

namespace ObmeDor.UI.Models.DataSource
{
	public class BoolDataSourceUISettingMetadataViewModel : BoolDataSourceSettingMetadataViewModel,
	                                                        IDataSourceUISettingMetadataViewModel
	{
		public BoolDataSourceUISettingMetadataViewModel(IBoolDataSourceUISettingMetadata dataSourceSetting,
		                                                IDisabledOnConditionConverter disabledOnConditionConverter) : base(dataSourceSetting,
		                                                                                                                   disabledOnConditionConverter)
		{
			// Each value is read once here, so the get-only properties keep the values the
			// metadata had at construction.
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
