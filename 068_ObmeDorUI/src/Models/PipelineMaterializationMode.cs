/*
 * Lists the two ways a pipeline can be materialized, as a view or as a table.
 */
using Pelvazo.Localization;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models
{
	[LocalizableEnum(typeof(PipelineMaterializationModeText))]
	[JavaScriptEnum("ObmeDor.UI.Model")]
	public enum PipelineMaterializationMode
	{
		View,
		Table
	}
}
