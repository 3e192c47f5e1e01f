/*
 * The two pipeline error modes, localized through PipelineErrorModeText and exported to
 * JavaScript.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	[JavaScriptEnum("ObmeDor.UI.Pipeline")]
	[LocalizableEnum(typeof(PipelineErrorModeText))]
	public enum PipelineErrorMode
	{
		Fail,
		Continue
	}
}
