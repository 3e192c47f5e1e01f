/*
 * Exposes a single Organization through a read-only property.
 */
namespace GarmeFen.Core.Security
{
	public interface IOrganizationSource
	{
		Organization Organization { get; }
	}
}
