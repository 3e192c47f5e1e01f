/*
 * Localizable enumeration of the web server, Analysis Services and client tiers.
 */
using Pelvazo.Localization;

namespace GarmeFen.Core.Resources.DataSources;

#nullable enable

[LocalizableEnum(typeof(CoreResourceText))]
public enum Tier
{
	WebServer,
	AnalysisServices,
	Client
}
