/*
 * Exposes one Organization through a read-only property, in the same shape as IOrganizationSource.
 */
namespace GarmeFen.Core.Security
{
	public interface IStaticOrganizationProvider
	{
		Organization Organization { get; }
	}
}
