/*
 * Wraps character setting metadata for the view layer; construction is left entirely to the base
 * class.
 */
using Pelvazo.DataSource.Api.Metadata.Model;

namespace ObmeDor.UI.Models.DataSource
{
	public class CharacterDataSourceSettingMetadataViewModel : DataSourceSettingMetadataViewModel
	{
		public CharacterDataSourceSettingMetadataViewModel(ICharacterDataSourceSettingMetadata dataSourceSetting,
		                                                   IDisabledOnConditionConverter disabledOnConditionConverter) : base(dataSourceSetting,
		                                                                                                                      disabledOnConditionConverter)
		{
		}

		/// <summary>
		/// Fixed per subclass, so the reported setting kind depends on which wrapper was built, not
		/// on the metadata object.
		/// </summary>
		public override DataSourceSettingType Type => DataSourceSettingType.Character;
	}
}
