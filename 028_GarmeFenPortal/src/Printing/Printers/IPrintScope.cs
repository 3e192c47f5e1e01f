/*
 * Opens a lifetime scope for a given value; T is contravariant.
 */
using Pelvazo.DependencyInjection;

namespace GarmeFen.Portal.Printing.Printers
{
	public interface IPrintScope<in T>
	{
		ILifetimeScope BeginScope(T value);
	}
}
