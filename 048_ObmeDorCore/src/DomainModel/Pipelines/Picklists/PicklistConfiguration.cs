/*
 * Holds picklist settings. NotConfigured is disabled, refreshes members automatically and has no
 * caption column.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Picklists;

public record PicklistConfiguration(bool Enabled, bool AutomaticMemberRefresh, ILocalColumnReference? CaptionColumn)
{
	public static PicklistConfiguration NotConfigured => new(false, true, default);
}
