/*
 * Tags how a relationship arose; None, as the first member, is the enum's default value.
 */
using Pelvazo.Localization;
using Pelvazo.Attributes;

namespace ObmeDor.Core.Relational.Profiling
{
	[LocalizableEnum(typeof(RelationshipText))]
	[JavaScriptEnum("ObmeDor.UI.Pipeline.Relationship")]
	public enum RelationshipOrigin
	{
		None,
		FromProfiling,
		FromDataSource,
		UserAdded
	}
}
